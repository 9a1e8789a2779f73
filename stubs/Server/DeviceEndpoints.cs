// Stand-in for the maker's server: devices, logs, versions and files. The device's edition and
// activation (BLL.CheckVersion, BLL.validateDevice for OfflineKeys, BLL.checkDeviceBind) come only
// from a binding made through the program's own call (SNPanel -> bindingDevice); device and client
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

        /// <summary>The device of the request's device_token when it is bound and not expired.</summary>
        private static BoundDevice ActiveDevice(ApiRequest r, out bool expired)
        {
            BoundDevice device = r.Store.DeviceById(r.Str("device_token"));
            expired = device != null && device.ExpireTime <= r.Store.Now;
            return device != null && !expired ? device : null;
        }

        // data: the model name of a bound device ("BV-1A", "BV-2B"...), or "" for any other device.
        private static object CheckVersion(ApiRequest r)
        {
            bool expired;
            BoundDevice device = ActiveDevice(r, out expired);
            JObject answer = Api.Ok();
            answer["data"] = device != null ? device.Model : "";
            return answer;
        }

        private static object BindingDevice(ApiRequest r)
        {
            ServerStore store = r.Store;
            string cardNo = r.Str("cardNo", "").Trim();
            string snNo = r.Str("snNo", "").Trim();
            string deviceId = r.Str("device", "").Trim();
            if (deviceId.Length == 0 || deviceId == "0")
            {
                throw new ApiError("10003", "机器码异常请联系管理员");
            }
            Card card = store.Cards.FirstOrDefault(c => c.CardNo == cardNo && c.SnNo == snNo);
            if (card == null)
            {
                throw new ApiError("10001", "卡号或卡密错误");
            }
            if (card.BoundDevice != null && card.BoundDevice != deviceId)
            {
                throw new ApiError("10002", "该卡已被使用");
            }
            if (card.BoundDevice == deviceId)
            {
                return Api.Ok(null, "设备已激活");
            }
            DateTime now = store.Now;
            card.BoundDevice = deviceId;
            store.Devices.RemoveAll(d => d.DeviceId == deviceId);
            store.Devices.Add(new BoundDevice
            {
                DeviceId = deviceId,
                CardNo = card.CardNo,
                Model = card.Model,
                HospitalId = card.HospitalId,
                BindTime = now,
                ExpireTime = now.AddDays(card.Days)
            });
            return Api.Ok(null, "激活成功，请重新启动软件");
        }

        private static object ValidateDevice(ApiRequest r)
        {
            bool expired;
            BoundDevice device = ActiveDevice(r, out expired);
            if (expired)
            {
                throw new ApiError("10003", "设备已过期");
            }
            if (device == null)
            {
                throw new ApiError("10001", "设备未激活");
            }
            JObject answer = Api.Ok(null, "设备已激活");
            answer["data"] = device.Model;
            return answer;
        }

        private static object GetHospitalByDevice(ApiRequest r)
        {
            bool expired;
            BoundDevice device = ActiveDevice(r, out expired);
            JObject answer;
            if (device == null)
            {
                answer = Api.Fail(expired ? "10003" : "10001", expired ? "设备已过期" : "设备未激活");
                answer["data"] = "";
                answer["expire"] = "";
                return answer;
            }
            Hospital hospital = r.Store.HospitalById(device.HospitalId);
            answer = Api.Ok();
            answer["data"] = hospital != null ? hospital.Name : "";
            answer["expire"] = device.ExpireTime.ToString("yyyy-MM-dd");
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
