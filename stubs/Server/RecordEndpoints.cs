// Stand-in for the maker's server: game and check records. Uploads (BLL.UpGameRecord,
// HttpApi.WgameRecordLog, BLL.UpCheckRecord, BLL.UpCheckRecordAdmin), the paged lists
// (TrainingRecordsPanel, CheckRecordPanel), the newest check of a kind (TreatManager.GetLastCheck),
// the check report (CheckReport) and the game ranking (RankList), all from the stored records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    internal static class RecordEndpoints
    {
        public static void Register(ServerHost host)
        {
            host.Map("POST", "gameRecord2023", GameRecord2023);
            host.Map("GET", "gameRecord", GameRecordList);
            host.Map("POST", "checkRecord2023", CheckRecord2023);
            host.Map("POST", "checkRecordAdmin", CheckRecordAdmin);
            host.Map("GET", "checkRecord", CheckRecordList);
            host.Map("GET", "checkRecordByUser", CheckRecordByUser);
            host.Map("POST", "checkRecordReport", CheckRecordReport);
            host.Map("GET", "findGameScoreRankByGameName", Rank);
        }

        /// <summary>The id of the paid entry (reduceDays202304) the record closes, or a new id.</summary>
        private static int RecordId(ApiRequest r, Account account)
        {
            int id = r.Int("id");
            ChargeSession session = r.Store.Charges.FirstOrDefault(c => id > 0 && c.Id == id && c.UserId == account.Id && !c.Used);
            if (session == null)
            {
                return r.Store.NextId();
            }
            session.Used = true;
            return session.Id;
        }

        private static object GameRecord2023(ApiRequest r)
        {
            Account account = r.User();
            var record = new GameRecord
            {
                Id = RecordId(r, account),
                UserId = account.Id,
                GameId = r.Str("gameId", ""),
                LoginTime = r.Str("loginTime", ""),
                LogoutTime = r.Str("logoutTime", ""),
                GameMode = r.Str("gameMode", ""),
                Score = r.Str("score", "0"),
                Accuracy = r.Str("accuracy", ""),
                Type = r.Str("type", ""),
                GameName = r.Str("gameName", ""),
                GameDate = r.Str("gameDate", ""),
                CreateTime = r.Store.Now
            };
            r.Store.GameRecords.Add(record);
            return Api.Ok(new JObject { ["id"] = record.Id }, "保存成功");
        }

        private static JObject GameRow(GameRecord g)
        {
            return new JObject
            {
                ["id"] = g.Id,
                ["userId"] = g.UserId,
                ["gameId"] = g.GameId,
                ["loginTime"] = g.LoginTime,
                ["logoutTime"] = g.LogoutTime,
                ["gameMode"] = g.GameMode,
                ["score"] = g.Score,
                ["accuracy"] = g.Accuracy,
                ["type"] = g.Type,
                ["gameName"] = g.GameName,
                ["gameDate"] = g.GameDate,
                ["createTime"] = g.CreateTime.ToString(Api.TimeFormat)
            };
        }

        private static object GameRecordList(ApiRequest r)
        {
            Account account = r.User();
            var list = r.Store.GameRecords.Where(g => g.UserId == account.Id).OrderByDescending(g => g.Id).ToList();
            return Api.Page(list, r, GameRow);
        }

        private static CheckRecord ReadCheck(ApiRequest r, Account account, int id, bool admin)
        {
            var record = new CheckRecord
            {
                Id = id,
                UserId = account.Id,
                Admin = admin,
                CheckMode = r.Str("checkMode", ""),
                CheckName = r.Str("checkName", ""),
                Type = r.Str("type", ""),
                CheckResult = r.Str("checkResult", ""),
                LoginTime = r.Str("loginTime", ""),
                LogoutTime = r.Str("logoutTime", ""),
                Details = r.Str("details", ""),
                Remark = r.Str("remark", ""),
                ScreenWidth = r.Int("screenWidth"),
                ScreenHeight = r.Int("screenHeight"),
                Device = r.Str("device", ""),
                CreateTime = r.Store.Now
            };
            r.Store.CheckRecords.Add(record);
            return record;
        }

        private static object CheckRecord2023(ApiRequest r)
        {
            Account account = r.User();
            CheckRecord record = ReadCheck(r, account, RecordId(r, account), false);
            return Api.Ok(new JObject { ["id"] = record.Id }, "保存成功");
        }

        // The check-only edition has no login: userId names the back-office account to store under.
        private static object CheckRecordAdmin(ApiRequest r)
        {
            Account account = r.Store.AccountByName(r.Str("userId"));
            if (account == null)
            {
                throw new ApiError("10001", "后台账号不存在");
            }
            CheckRecord record = ReadCheck(r, account, r.Store.NextId(), true);
            return Api.Ok(new JObject { ["id"] = record.Id }, "保存成功");
        }

        private static JObject CheckRow(CheckRecord c)
        {
            return new JObject
            {
                ["id"] = c.Id,
                ["userId"] = c.UserId,
                ["checkMode"] = c.CheckMode,
                ["checkName"] = c.CheckName,
                ["type"] = c.Type,
                ["checkResult"] = c.CheckResult,
                ["loginTime"] = c.LoginTime,
                ["logoutTime"] = c.LogoutTime,
                ["details"] = c.Details,
                ["remark"] = c.Remark,
                ["screenWidth"] = c.ScreenWidth,
                ["screenHeight"] = c.ScreenHeight,
                ["device"] = c.Device,
                ["createTime"] = c.CreateTime.ToString(Api.TimeFormat)
            };
        }

        private static List<CheckRecord> ChecksOf(ServerStore store, Account account)
        {
            return store.CheckRecords.Where(c => c.UserId == account.Id).OrderByDescending(c => c.Id).ToList();
        }

        private static object CheckRecordList(ApiRequest r)
        {
            Account account = r.User();
            return Api.Page(ChecksOf(r.Store, account), r, CheckRow);
        }

        private static object CheckRecordByUser(ApiRequest r)
        {
            Account account = r.User();
            string checkName = r.Str("checkName", "");
            CheckRecord last = ChecksOf(r.Store, account).FirstOrDefault(c => c.CheckName == checkName);
            if (last == null)
            {
                throw new ApiError("10001", "无检查记录");
            }
            return Api.Ok(CheckRow(last));
        }

        // {userId, loginTime}: the report of the checks made up to that time (the newest of each
        // kind), answered as CheckReport.CheckReportModel with no envelope.
        private static object CheckRecordReport(ApiRequest r)
        {
            Account account = r.User();
            string time = r.Str("loginTime", "");
            DateTime until;
            bool bounded = DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out until);
            List<CheckRecord> checks = ChecksOf(r.Store, account)
                .Where(c =>
                {
                    DateTime at;
                    return !bounded || !DateTime.TryParse(c.LoginTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out at) || at <= until;
                })
                .ToList();
            Func<string[], CheckRecord> newest = names => checks.FirstOrDefault(c => names.Contains(c.CheckName));
            CheckRecord simultaneous = newest(new[] { "simultaneousvisioncheck" });
            CheckRecord eyePositionCheck = newest(new[] { "eyepositioncheck" });
            CheckRecord fusion = newest(new[] { "fusioncheck" });
            CheckRecord stereo = newest(new[] { "stereopsischeck" });
            CheckRecord vision = checks.FirstOrDefault(c => (c.CheckName == "visualchack" || c.CheckName == "visualchack1" || c.CheckName == "CSFcheck") && c.Remark.Contains(";"));
            CheckRecord clicked = checks.FirstOrDefault(c => c.LoginTime == time);

            // The eye-position text ("Exo 6.07△,Hypo 1.20△") is the remark of the eye-position step.
            string eyePosition = null;
            if (eyePositionCheck != null && eyePositionCheck.Remark.Length > 0)
            {
                eyePosition = eyePositionCheck.Remark;
            }
            else if (simultaneous != null && simultaneous.Remark.Length > 0)
            {
                eyePosition = simultaneous.Remark;
            }

            Hospital hospital = r.Store.HospitalById(account.HospitalId);
            var report = new JObject
            {
                ["hospital"] = hospital != null ? hospital.Name : "",
                ["estimate"] = clicked != null ? clicked.CheckResult : "",
                ["eyePosition"] = eyePosition ?? "",
                ["dispersionDegree"] = "",
                ["setDegree"] = "",
                ["stereoDegree"] = "",
                ["simultaneousResult"] = null,
                ["fusionResult"] = null,
                ["stereoscopicResult"] = null,
                ["visionResult"] = null
            };
            if (simultaneous != null || eyePosition != null)
            {
                // zjyw_1..4: horizontal direction and value, vertical direction and value.
                string[] deviation = new string[4];
                if (eyePosition != null)
                {
                    string[] axes = eyePosition.Split(',');
                    for (int i = 0; i < axes.Length && i < 2; i++)
                    {
                        string[] pair = axes[i].Trim().Split(' ');
                        deviation[i * 2] = pair[0];
                        deviation[i * 2 + 1] = pair.Length > 1 ? pair[1] : "";
                    }
                }
                report["simultaneousResult"] = new JObject
                {
                    ["skd_1"] = simultaneous != null ? simultaneous.CheckResult : "",
                    ["skd_2"] = simultaneous != null ? Value(simultaneous.Details, 0) : "",
                    ["skd_3"] = simultaneous != null ? simultaneous.LoginTime : "",
                    ["zjyw_1"] = deviation[0] ?? "",
                    ["zjyw_2"] = deviation[1] ?? "",
                    ["zjyw_3"] = deviation[2] ?? "",
                    ["zjyw_4"] = deviation[3] ?? ""
                };
            }
            if (fusion != null)
            {
                // details: "集合距离:a;散开距离:b;散开度:c°;集合度:d°"
                report["fusionResult"] = new JObject
                {
                    ["fc_1"] = Value(fusion.Details, 0),
                    ["fk_1"] = Value(fusion.Details, 1),
                    ["fk_2"] = Value(fusion.Details, 2),
                    ["fc_2"] = Value(fusion.Details, 3)
                };
                report["dispersionDegree"] = Value(fusion.Details, 2);
                report["setDegree"] = Value(fusion.Details, 3);
            }
            if (stereo != null)
            {
                // details: "视差:x;视差:y″"
                report["stereoscopicResult"] = new JObject
                {
                    ["v_1"] = Value(stereo.Details, 0),
                    ["v_2"] = Value(stereo.Details, 1)
                };
                report["stereoDegree"] = Value(stereo.Details, 1);
            }
            if (vision != null)
            {
                // remark: "e|cpd,e|cpd,...;e|cpd,..." (right eye first, as CheckRecordPanel reads it)
                string[] eyes = vision.Remark.Split(';');
                List<float[]> right = Curve(eyes[0]);
                List<float[]> left = Curve(eyes[1]);
                if (right != null && left != null)
                {
                    report["visionResult"] = new JObject
                    {
                        ["right"] = new JArray(right.Select(p => p[0])),
                        ["left"] = new JArray(left.Select(p => p[0])),
                        ["standardList"] = new JArray((right.Count > 0 ? right : left).Select(p => p[1]))
                    };
                }
            }
            return report;
        }

        /// <summary>The text after the label of the index-th ';' part of a details string.</summary>
        private static string Value(string details, int index)
        {
            string[] parts = (details ?? "").Split(';');
            if (index >= parts.Length)
            {
                return "";
            }
            string part = parts[index];
            int colon = Math.Max(part.LastIndexOf(':'), part.LastIndexOf('：'));
            return colon >= 0 ? part.Substring(colon + 1) : part;
        }

        private static List<float[]> Curve(string text)
        {
            var points = new List<float[]>();
            if (string.IsNullOrEmpty(text))
            {
                return points;
            }
            foreach (string pair in text.Split(','))
            {
                string[] values = pair.Split('|');
                float e;
                float cpd;
                if (values.Length < 2
                    || !float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out e)
                    || !float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out cpd))
                {
                    return null;
                }
                points.Add(new[] { e, cpd });
            }
            return points;
        }

        // ?gameName&count: each player's best score in that game, highest first.
        private static object Rank(ApiRequest r)
        {
            ServerStore store = r.Store;
            string gameName = r.Str("gameName", "");
            int count = r.Int("count", 10);
            var best = store.GameRecords
                .Where(g => g.GameName == gameName)
                .GroupBy(g => g.UserId)
                .Select(group => group.OrderByDescending(g => Score(g)).ThenBy(g => g.Id).First())
                .OrderByDescending(g => Score(g))
                .ThenBy(g => g.Id)
                .Take(Math.Max(0, count))
                .ToList();
            var list = new JArray();
            for (int i = 0; i < best.Count; i++)
            {
                Account player = store.AccountById(best[i].UserId);
                list.Add(new JObject
                {
                    ["rank"] = i + 1,
                    ["name"] = player != null ? player.Name : "",
                    ["score"] = best[i].Score,
                    ["createTime"] = best[i].CreateTime.ToString(Api.TimeFormat)
                });
            }
            return Api.Ok(list);
        }

        private static double Score(GameRecord g)
        {
            double value;
            return double.TryParse(g.Score, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
