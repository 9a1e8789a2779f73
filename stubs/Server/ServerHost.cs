// Stand-in for the maker's server: the host and the routing. An HttpListener on 127.0.0.1 (a free
// port) that the Player and the tests start in-process; the client's Setting.URLServerChina /
// CurrentServerURL is set to BaseUrl ("http://127.0.0.1:PORT/api/").
//
// Requests: the client (HTTPAPI.GET/POST/PUT, HttpApi) adds ?version=&plateform=&device_token=&os=&lang=
// and "Authorization: Bearer <token from login>"; POST/PUT bodies are JSON. Query and body
// parameters are merged. Answers are JSON: {"code":"10000","msg":...,"content":...} unless noted.
// A call that needs a login and has no valid token gets {"code":"10005","msg":...}.
//
// Endpoints served (path after BaseUrl; token = needs the login token):
//   POST login_20240220                       {email, password(md5), model, sysInfo} -> content{token, userId, user{...}, treatPlanList, ...}
//   GET  code/mobileValidCode/{phone}/{num}   ?account=  -> stores an SMS code (nothing is sent)
//   POST findPass                             {mobile, code, userName, password, confirmPassword}
//   GET  checkPhoneIsExit                     ?mobile=   -> 10001 registered, 10000 not
//   GET  baseConfig, lp/baseConfig            -> flat config object (+ version_pc, md5_x86, win_download, updateInfo_*)
//   GET  treatPlanByUser                      token -> content[plan items]
//   GET  caseInfo                             token -> content{ratio1, ratio2, fuseType}
//   POST newUpdateTreatInfo                   token {projectId, treatTime, completed, eyeCompletedStatus}
//   POST reduceDays202304                     token {sceneName, type, checkMode, sceneType} -> gameRecordId
//   GET  checkIsNeedReCheck                   token ?type&device&screenWidth&screenHeight -> content "true"/"false"
//   POST gameRecord2023                       token {userId, gameId, loginTime, logoutTime, gameMode, score, accuracy, type, gameName, gameDate, id}
//   GET  gameRecord                           token ?page&pageSize -> content{total, data[]}
//   POST checkRecord2023                      token {checkMode, checkName, type, checkResult, loginTime, logoutTime, details, remark, screenWidth, screenHeight, device, id}
//   POST checkRecordAdmin                     the same, userId = a back-office account name (no login)
//   GET  checkRecord                          token ?page&pageSize -> content{total, data[]}
//   GET  checkRecordByUser                    token ?checkName -> content{newest record of that check}
//   POST checkRecordReport                    token {userId, loginTime} -> the report object (no envelope)
//   GET  findGameScoreRankByGameName          ?gameName&count -> content[{rank, name, score, createTime}]
//   GET  checkVersion                         ?device_token -> data = the bound device's model, or ""
//   POST bindingDevice                        {cardNo, snNo, device} -> binds a card to the device
//   GET  validateDevice                       ?device_token -> 10000 only for a bound, unexpired device
//   GET  getHospitalByDevice                  ?device_token -> data = hospital, expire
//   PUT  deviceInfo                           {device, screenWidth, screenHeight}
//   POST clientLog                            token {userId, loginIp, platform, systenInfo}
//   GET  versionInfoLog                       ?count&page -> content{total, data[{version, content, createTime}]}
//   GET  animationUrl                         -> content[{seriesCode, url, name, episode}]
//   GET  files/{name}                         the bytes of a stored file (update installers)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    public sealed class ServerHost : IDisposable
    {
        private sealed class Route
        {
            public string Method;
            public Func<ApiRequest, object> Handler;
        }

        private readonly HttpListener listener;
        private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();
        private readonly Dictionary<string, Route> prefixRoutes = new Dictionary<string, Route>();
        private Task loop;

        /// <summary>"http://127.0.0.1:PORT/api/": what the client's server URL setting is set to.</summary>
        public string BaseUrl { get; private set; }

        public int Port { get; private set; }

        public ServerStore Store { get; private set; }

        private ServerHost(ServerStore store, HttpListener listener, int port)
        {
            Store = store;
            this.listener = listener;
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port + "/api/";
            AccountEndpoints.Register(this);
            TreatmentEndpoints.Register(this);
            RecordEndpoints.Register(this);
            DeviceEndpoints.Register(this);
        }

        /// <summary>Starts the server on a free port of 127.0.0.1 with the seed (default: seed.json beside this library).</summary>
        public static ServerHost Start(string seedPath = null)
        {
            if (seedPath == null)
            {
                seedPath = Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location) ?? AppContext.BaseDirectory, "seed.json");
                if (!File.Exists(seedPath))
                {
                    seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
                }
            }
            ServerStore store = ServerStore.Load(seedPath);
            Exception last = null;
            for (int attempt = 0; attempt < 10; attempt++)
            {
                int port = FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException e)
                {
                    last = e;
                    listener.Close();
                    continue;
                }
                var host = new ServerHost(store, listener, port);
                host.loop = Task.Run(host.Loop);
                return host;
            }
            throw new InvalidOperationException("The server stand-in found no free port on 127.0.0.1", last);
        }

        internal void Map(string method, string path, Func<ApiRequest, object> handler)
        {
            var route = new Route { Method = method, Handler = handler };
            if (path.EndsWith("/"))
            {
                prefixRoutes[path] = route;
            }
            else
            {
                routes[path] = route;
            }
        }

        public void Dispose()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    break;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string contentType = "application/json; charset=utf-8";
            byte[] body;
            try
            {
                object result = Dispatch(context.Request, out status);
                if (result is byte[] bytes)
                {
                    contentType = "application/octet-stream";
                    body = bytes;
                }
                else
                {
                    body = Encoding.UTF8.GetBytes(((JToken)result).ToString(Formatting.None));
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(new JObject { ["code"] = "500", ["msg"] = e.Message }.ToString(Formatting.None));
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private object Dispatch(HttpListenerRequest request, out int status)
        {
            status = 200;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (!path.StartsWith("/api/"))
            {
                status = 404;
                return new JObject { ["code"] = "404", ["msg"] = "not found" };
            }
            path = path.Substring("/api/".Length);
            Route route;
            if (!routes.TryGetValue(path, out route))
            {
                route = null;
                foreach (var pair in prefixRoutes)
                {
                    if (path.StartsWith(pair.Key) && path.Length > pair.Key.Length)
                    {
                        route = pair.Value;
                        break;
                    }
                }
            }
            if (route == null)
            {
                status = 404;
                return new JObject { ["code"] = "404", ["msg"] = "not found: " + path };
            }
            if (!string.Equals(route.Method, request.HttpMethod, StringComparison.OrdinalIgnoreCase))
            {
                status = 405;
                return new JObject { ["code"] = "405", ["msg"] = "method not allowed: " + request.HttpMethod + " " + path };
            }

            string text = "";
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
            }
            var api = new ApiRequest
            {
                Method = request.HttpMethod,
                Path = path,
                Params = ApiRequest.ParseParams(request.Url.Query, text, request.ContentType),
                Token = ApiRequest.BearerToken(request.Headers["Authorization"]),
                BaseUrl = BaseUrl,
                Store = Store
            };
            lock (Store.Sync)
            {
                try
                {
                    return route.Handler(api);
                }
                catch (ApiError e)
                {
                    return Api.Fail(e.Code, e.Message);
                }
                catch (FileNotFoundException)
                {
                    status = 404;
                    return new JObject { ["code"] = "404", ["msg"] = "not found: " + path };
                }
            }
        }
    }

    /// <summary>A refusal answered as {"code": Code, "msg": Message}.</summary>
    internal sealed class ApiError : Exception
    {
        public readonly string Code;

        public ApiError(string code, string msg) : base(msg)
        {
            Code = code;
        }
    }

    internal static class Api
    {
        public const string Success = "10000";
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public static JObject Ok(JToken content = null, string msg = "成功")
        {
            return new JObject { ["code"] = Success, ["msg"] = msg, ["content"] = content ?? JValue.CreateNull() };
        }

        public static JObject Fail(string code, string msg)
        {
            return new JObject { ["code"] = code, ["msg"] = msg, ["content"] = JValue.CreateNull() };
        }

        public static JObject Page<T>(List<T> newestFirst, ApiRequest r, Func<T, JObject> row)
        {
            int page = Math.Max(1, r.Int("page", 1));
            int pageSize = r.Int("pageSize", 12);
            if (pageSize < 1)
            {
                pageSize = 12;
            }
            var data = new JArray();
            for (int i = (page - 1) * pageSize; i < newestFirst.Count && i < page * pageSize; i++)
            {
                data.Add(row(newestFirst[i]));
            }
            return Ok(new JObject { ["total"] = newestFirst.Count, ["data"] = data });
        }
    }

    internal sealed class ApiRequest
    {
        public string Method;
        public string Path;
        public JObject Params;
        public string Token;
        public string BaseUrl;
        public ServerStore Store;

        /// <summary>The logged-in account of the token, or a 10005 refusal.</summary>
        public Account User()
        {
            Account account = Store.AccountByToken(Token);
            if (account == null)
            {
                throw new ApiError("10005", "登录已失效，请重新登录");
            }
            return account;
        }

        public string Str(string name, string def = null)
        {
            JToken token = Params[name];
            if (token == null || token.Type == JTokenType.Null)
            {
                return def;
            }
            if (token.Type == JTokenType.Boolean)
            {
                return (bool)token ? "true" : "false";
            }
            if (token.Type == JTokenType.Float)
            {
                return ((double)token).ToString(CultureInfo.InvariantCulture);
            }
            if (token is JValue)
            {
                return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
            return token.ToString(Formatting.None);
        }

        public double Double(string name, double def = 0)
        {
            double value;
            string text = Str(name);
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return def;
        }

        public int Int(string name, int def = 0)
        {
            return (int)Math.Round(Double(name, def));
        }

        public bool Bool(string name)
        {
            string text = Str(name, "");
            return text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "1";
        }

        public static string BearerToken(string header)
        {
            if (string.IsNullOrEmpty(header))
            {
                return null;
            }
            header = header.Trim();
            if (header.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase))
            {
                header = header.Substring("Bearer".Length).Trim();
            }
            return header.Length == 0 ? null : header;
        }

        public static JObject ParseParams(string query, string body, string contentType)
        {
            var result = new JObject();
            var q = HttpUtility.ParseQueryString(query ?? "");
            foreach (string key in q.AllKeys)
            {
                if (key != null)
                {
                    result[key] = q[key];
                }
            }
            string trimmed = (body ?? "").Trim();
            if (trimmed.StartsWith("{"))
            {
                JObject json = ServerStore.ParseJson(trimmed);
                foreach (var property in json.Properties())
                {
                    result[property.Name] = property.Value;
                }
            }
            else if (trimmed.Length > 0 && contentType != null && contentType.Contains("form-urlencoded"))
            {
                var form = HttpUtility.ParseQueryString(trimmed);
                foreach (string key in form.AllKeys)
                {
                    if (key != null)
                    {
                        result[key] = form[key];
                    }
                }
            }
            return result;
        }
    }
}
