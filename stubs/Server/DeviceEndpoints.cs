// Stand-in for the maker's server: devices, logs, versions and files. As a licence server's
// stand-in it activates no device: the binding (SNPanel -> bindingDevice) refuses every card, and
// BLL.CheckVersion, BLL.validateDevice (OfflineKeys) and BLL.checkDeviceBind answer not activated; device and client
// logs (BLL.putDeviceInfo, BLL.postClientLog); the version history (VersionInfo) and the
// installers SoftwareUpdate downloads; the online video catalogue (FilePath -> animationUrl).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    internal static class DeviceEndpoints
    {
        public static void Register(ServerHost host)
        {
            host.Map("GET", "checkVersion", CheckVersion);
            host.Map("POST", "bindingDevice", BindingDevice);
            host.Map("GET", "validateDevice", ValidateDevice);
            host.Map("GET", "getHospitalByDevice", GetHospitalByDevice);
            host.Map("PUT", "deviceInfo", PutDeviceInfo);
            host.Map("POST", "clientLog", ClientLog);
            host.Map("GET", "versionInfoLog", VersionInfoLog);
            host.Map("GET", "animationUrl", AnimationUrl);
            host.Map("GET", "files/", File);
        }

        // data: the model name of an activated device; "" here, as no device is ever activated.
        private static object CheckVersion(ApiRequest r)
        {
            JObject answer = Api.Ok();
            answer["data"] = "";
            return answer;
        }

        // A licence server's stand-in: every card is refused, so no device is ever activated.
        private static object BindingDevice(ApiRequest r)
        {
            string deviceId = r.Str("device", "").Trim();
            if (deviceId.Length == 0 || deviceId == "0")
            {
                throw new ApiError("10003", "机器码异常请联系管理员");
            }
            throw new ApiError("10001", "卡号或卡密错误");
        }

        private static object ValidateDevice(ApiRequest r)
        {
            throw new ApiError("10001", "设备未激活");
        }

        private static object GetHospitalByDevice(ApiRequest r)
        {
            JObject answer = Api.Fail("10001", "设备未激活");
            answer["data"] = "";
            answer["expire"] = "";
            return answer;
        }

        private static object PutDeviceInfo(ApiRequest r)
        {
            ServerStore store = r.Store;
            string deviceId = r.Str("device", r.Str("device_token", ""));
            Account account = store.AccountByToken(r.Token);
            store.DeviceInfos.RemoveAll(d => d.DeviceId == deviceId);
            store.DeviceInfos.Add(new DeviceInfo
            {
                DeviceId = deviceId,
                ScreenWidth = r.Int("screenWidth"),
                ScreenHeight = r.Int("screenHeight"),
                UserId = account != null ? account.Id : 0,
                Time = store.Now
            });
            return Api.Ok();
        }

        private static object ClientLog(ApiRequest r)
        {
            Account account = r.User();
            r.Store.ClientLogs.Add(new ClientLog
            {
                UserId = account.Id,
                LoginIp = r.Str("loginIp", ""),
                Platform = r.Str("platform", ""),
                SystemInfo = r.Str("systenInfo", ""),
                Device = r.Str("device_token", ""),
                Time = r.Store.Now
            });
            return Api.Ok();
        }

        // ?count&page (&plateform from the client's URL): newest first.
        private static object VersionInfoLog(ApiRequest r)
        {
            string platform = r.Str("plateform");
            var versions = r.Store.Versions
                .Where(v => platform == null || !r.Store.Versions.Any(x => x.Platform == platform) || v.Platform == platform)
                .OrderByDescending(v => v.Version)
                .ToList();
            int count = Math.Max(1, r.Int("count", 10));
            int page = Math.Max(1, r.Int("page", 1));
            var data = new JArray();
            foreach (var v in versions.Skip((page - 1) * count).Take(count))
            {
                data.Add(new JObject
                {
                    ["version"] = v.Version,
                    ["content"] = v.Content ?? "",
                    ["platform"] = v.Platform,
                    ["createTime"] = v.CreateTime ?? ""
                });
            }
            return Api.Ok(new JObject { ["total"] = versions.Count, ["data"] = data });
        }

        private static object AnimationUrl(ApiRequest r)
        {
            var list = new JArray();
            foreach (var video in r.Store.Videos)
            {
                string url = video.Url ?? "";
                if (!url.Contains("://"))
                {
                    url = r.BaseUrl + url.TrimStart('/');
                }
                list.Add(new JObject
                {
                    ["seriesCode"] = video.SeriesCode ?? "",
                    ["name"] = video.Name ?? "",
                    ["episode"] = video.Episode ?? "1",
                    ["url"] = url
                });
            }
            return Api.Ok(list);
        }

        private static object File(ApiRequest r)
        {
            string name = r.Path.Substring("files/".Length);
            byte[] bytes;
            if (!r.Store.Files.TryGetValue(name, out bytes))
            {
                throw new FileNotFoundException(name);
            }
            return bytes;
        }
    }
}
