// Stand-in for the maker's server: its stored state (hospitals, accounts with their case info and
// treatment plans, charges, game and check records, logs, SMS
// codes, versions, the video catalogue and downloadable files). Seeded from seed.json; the tests
// read and change it directly through ServerHost.Store (inside Read/Write, which hold its lock).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    public sealed class Hospital
    {
        public int Id;
        public string Name;
    }

    public sealed class Project
    {
        public int Id;
        public string ProjectName;
    }

    public sealed class CaseInfo
    {
        public int Ratio1;
        public int Ratio2;
        public int FuseType;
    }

    /// <summary>One training type of a patient's plan: ProjectId 1..5 = tss, rhs, lts, sjjx, sjcj.</summary>
    public sealed class PlanItem
    {
        public int Id;
        public int ProjectId;
        /// <summary>Seconds of training per session.</summary>
        public int DurationTime;
        public string TrainEyeType = "双眼";
        /// <summary>Seconds left of the current session (0 = not started).</summary>
        public int TreatTime;
        public bool Completed;
        public int EyeCompletedStatus;
    }

    public sealed class Account
    {
        public int Id;
        /// <summary>"patient" or "doctor".</summary>
        public string Role = "patient";
        /// <summary>The login name (the client's "email" field).</summary>
        public string Name;
        /// <summary>Stored as the client sends it at login: the lower-case MD5 hex of the password.</summary>
        public string Password;
        public string Mobile;
        public string UserName;
        public int Sex;
        public int Age;
        public string IdNumber = "";
        public string Address = "";
        public string ImgUrl = "";
        public string UserTypeContent = "";
        public int ApplyLifelongUserStatus;
        public int Available = 1;
        /// <summary>Training days left; reduceDays202304 takes one on the first charged entry of a day.</summary>
        public int ExpirationDays;
        public int MaxPalyCount;
        public int HospitalId;
        public int DoctorId;
        public CaseInfo CaseInfo;
        public List<PlanItem> TreatPlan = new List<PlanItem>();
    }

    public sealed class DeviceInfo
    {
        public string DeviceId;
        public int ScreenWidth;
        public int ScreenHeight;
        public int UserId;
        public DateTime Time;
    }

    /// <summary>One paid entry into a game or check (reduceDays202304); its Id is the client's gameRecordId.</summary>
    public sealed class ChargeSession
    {
        public int Id;
        public int UserId;
        public string SceneName;
        public string Type;
        public string SceneType;
        public string CheckMode;
        public DateTime Time;
        public bool DayCharged;
        public bool Used;
    }

    public sealed class GameRecord
    {
        public int Id;
        public int UserId;
        public string GameId;
        public string LoginTime;
        public string LogoutTime;
        public string GameMode;
        public string Score;
        public string Accuracy;
        public string Type;
        public string GameName;
        public string GameDate;
        public DateTime CreateTime;
    }

    public sealed class CheckRecord
    {
        public int Id;
        public int UserId;
        /// <summary>True when posted through checkRecordAdmin (stored under a back-office account).</summary>
        public bool Admin;
        public string CheckMode;
        public string CheckName;
        public string Type;
        public string CheckResult;
        public string LoginTime;
        public string LogoutTime;
        public string Details;
        public string Remark;
        public int ScreenWidth;
        public int ScreenHeight;
        public string Device;
        public DateTime CreateTime;
    }

    public sealed class LoginLog
    {
        public int UserId;
        public string Model;
        public string SysInfo;
        public string Device;
        public DateTime Time;
    }

    public sealed class ClientLog
    {
        public int UserId;
        public string LoginIp;
        public string Platform;
        public string SystemInfo;
        public string Device;
        public DateTime Time;
    }

    public sealed class SmsCode
    {
        public string Mobile;
        public string Account;
        public int Purpose;
        public string Code;
        public DateTime Time;
        public bool Used;
    }

    /// <summary>A whole plan finished (every item completed) on a day: the client's "todayFinishCount".</summary>
    public sealed class FinishedTraining
    {
        public int UserId;
        public DateTime Time;
    }

    public sealed class VersionEntry
    {
        public int Version;
        public string Platform = "pc";
        public string Content;
        public string CreateTime;
        /// <summary>Name of the installer in Files (served at files/NAME), or null.</summary>
        public string FileName;
        /// <summary>Upper-case MD5 hex of the installer, as SoftwareUpdate computes it.</summary>
        public string Md5 = "";
    }

    public sealed class Video
    {
        public string SeriesCode;
        public string Name;
        public string Episode;
        /// <summary>Absolute, or relative to the server's base URL.</summary>
        public string Url;
    }

    public sealed class ServerStore
    {
        public readonly object Sync = new object();

        public List<Hospital> Hospitals = new List<Hospital>();
        public List<Project> Projects = new List<Project>();
        public List<Account> Accounts = new List<Account>();
        public List<DeviceInfo> DeviceInfos = new List<DeviceInfo>();
        public List<ChargeSession> Charges = new List<ChargeSession>();
        public List<GameRecord> GameRecords = new List<GameRecord>();
        public List<CheckRecord> CheckRecords = new List<CheckRecord>();
        public List<LoginLog> LoginLogs = new List<LoginLog>();
        public List<ClientLog> ClientLogs = new List<ClientLog>();
        public List<SmsCode> SmsCodes = new List<SmsCode>();
        public List<FinishedTraining> FinishedTrainings = new List<FinishedTraining>();
        public List<VersionEntry> Versions = new List<VersionEntry>();
        public List<Video> Videos = new List<Video>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>The values baseConfig serves (the version keys are added from Versions).</summary>
        public JObject BaseConfig = new JObject();
        /// <summary>Login tokens issued: token to account id.</summary>
        public Dictionary<string, int> Tokens = new Dictionary<string, int>();

        /// <summary>The server's clock; a test may set it to move to another day.</summary>
        public Func<DateTime> Clock = () => DateTime.Now;

        private int lastId = 1000;
        private readonly Random random = new Random();

        public DateTime Now
        {
            get { return Clock(); }
        }

        public T Read<T>(Func<ServerStore, T> read)
        {
            lock (Sync)
            {
                return read(this);
            }
        }

        public void Write(Action<ServerStore> write)
        {
            lock (Sync)
            {
                write(this);
            }
        }

        public int NextId()
        {
            lastId++;
            return lastId;
        }

        public Account AccountByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return Accounts.FirstOrDefault(a => a.Name == name.Trim());
        }

        public Account AccountById(int id)
        {
            return Accounts.FirstOrDefault(a => a.Id == id);
        }

        public Account AccountByToken(string token)
        {
            int id;
            if (string.IsNullOrEmpty(token) || !Tokens.TryGetValue(token, out id))
            {
                return null;
            }
            return AccountById(id);
        }

        public string IssueToken(Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = account.Id;
            return token;
        }

        public Hospital HospitalById(int id)
        {
            return Hospitals.FirstOrDefault(h => h.Id == id);
        }

        /// <summary>
        /// Paid training days, bought at the hospital. The stand-in answers unpaid: no seed, setting
        /// or start grants them; only a test's own call does.
        /// </summary>
        public void GrantDays(string accountName, int days)
        {
            AccountByName(accountName).ExpirationDays += days;
        }

        public string NewSmsCode()
        {
            return random.Next(0, 1000000).ToString("D6");
        }

        /// <summary>
        /// The newest version of a platform that has an installer: the update offered (the client
        /// downloads every offer; the seed's 113, the client's own, has none).
        /// </summary>
        public VersionEntry LatestVersion(string platform)
        {
            return Versions.Where(v => v.Platform == platform && v.FileName != null).OrderByDescending(v => v.Version).FirstOrDefault();
        }

        /// <summary>Stores a version with its installer, served at files/NAME for SoftwareUpdate.</summary>
        public VersionEntry AddVersion(int version, string content, byte[] installer, string platform = "pc")
        {
            var entry = new VersionEntry
            {
                Version = version,
                Platform = platform,
                Content = content,
                CreateTime = Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            if (installer != null)
            {
                entry.FileName = version + ".exe";
                Files[entry.FileName] = installer;
                entry.Md5 = Md5Hex(installer).ToUpperInvariant();
            }
            Versions.Add(entry);
            return entry;
        }

        /// <summary>
        /// Adds the versions of a data folder's seed.json (only its "versions" are read, so it grants
        /// no days and activates nothing). An entry's fileName is an installer in that folder, served
        /// at files/NAME with its upper-case MD5 unless the entry gives an "md5"; an entry whose installer is
        /// not there is skipped.
        /// </summary>
        public void AddSeedVersions(string seedPath)
        {
            JObject seed = ParseJson(File.ReadAllText(seedPath, Encoding.UTF8));
            foreach (VersionEntry entry in seed["versions"]?.ToObject<List<VersionEntry>>() ?? new List<VersionEntry>())
            {
                if (entry.FileName != null)
                {
                    string installer = Path.Combine(Path.GetDirectoryName(seedPath), entry.FileName);
                    if (!File.Exists(installer))
                    {
                        Console.WriteLine("seed.json: version " + entry.Version + " skipped, no installer " + entry.FileName + " beside it");
                        continue;
                    }
                    Files[entry.FileName] = File.ReadAllBytes(installer);
                    entry.Md5 = entry.Md5 == "" ? Md5Hex(Files[entry.FileName]).ToUpperInvariant() : entry.Md5;
                }
                Versions.Add(entry);
            }
        }

        /// <summary>Lower-case MD5 hex of UTF-8 text: how the client hashes passwords.</summary>
        public static string Md5Hex(string text)
        {
            return Md5Hex(Encoding.UTF8.GetBytes(text ?? ""));
        }

        public static string Md5Hex(byte[] bytes)
        {
            byte[] hash = MD5.HashData(bytes);
            var sb = new StringBuilder(32);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>Parses JSON keeping date-like strings as strings.</summary>
        public static JObject ParseJson(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        public static ServerStore Load(string seedPath)
        {
            var store = new ServerStore();
            JObject seed = ParseJson(File.ReadAllText(seedPath, Encoding.UTF8));
            store.Hospitals = seed["hospitals"]?.ToObject<List<Hospital>>() ?? new List<Hospital>();
            store.Projects = seed["projects"]?.ToObject<List<Project>>() ?? new List<Project>();
            store.Accounts = seed["accounts"]?.ToObject<List<Account>>() ?? new List<Account>();
            store.Videos = seed["videos"]?.ToObject<List<Video>>() ?? new List<Video>();
            store.Versions = seed["versions"]?.ToObject<List<VersionEntry>>() ?? new List<VersionEntry>();
            store.BaseConfig = seed["baseConfig"] as JObject ?? new JObject();
            foreach (var account in store.Accounts)
            {
                store.lastId = Math.Max(store.lastId, account.Id);
                foreach (var item in account.TreatPlan)
                {
                    store.lastId = Math.Max(store.lastId, item.Id);
                }
            }
            return store;
        }
    }
}
