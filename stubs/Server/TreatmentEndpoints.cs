// Stand-in for the maker's server: configuration and treatment. baseConfig (BLL.BaseConfig and
// SoftwareUpdate's version keys), the patient's treatment plan and case info (BLL.TreatPlanByUser,
// BLL.CaseInfo, BLL.UpdateTreatPlan), the per-entry charge that deducts training days
// (GameUnit.CheckPay -> reduceDays202304) and whether a check is due (GameUnit -> checkIsNeedReCheck).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    internal static class TreatmentEndpoints
    {
        public static void Register(ServerHost host)
        {
            host.Map("GET", "baseConfig", BaseConfig);
            host.Map("GET", "lp/baseConfig", BaseConfig);
            host.Map("GET", "treatPlanByUser", TreatPlanByUser);
            host.Map("GET", "caseInfo", CaseInfo);
            host.Map("POST", "newUpdateTreatInfo", NewUpdateTreatInfo);
            host.Map("POST", "reduceDays202304", ReduceDays);
            host.Map("GET", "checkIsNeedReCheck", CheckIsNeedReCheck);
        }

        public static JArray PlanJson(ServerStore store, Account account)
        {
            var list = new JArray();
            foreach (var item in account.TreatPlan.OrderBy(p => p.ProjectId))
            {
                Project project = store.Projects.FirstOrDefault(p => p.Id == item.ProjectId);
                list.Add(new JObject
                {
                    ["id"] = item.Id,
                    ["durationTime"] = item.DurationTime,
                    ["trainEyeType"] = item.TrainEyeType ?? "双眼",
                    ["userId"] = account.Id,
                    ["project"] = new JObject
                    {
                        ["id"] = item.ProjectId,
                        ["projectName"] = project != null ? project.ProjectName : ""
                    },
                    ["treatTime"] = item.TreatTime,
                    ["completed"] = item.Completed,
                    ["eyeCompletedStatus"] = item.EyeCompletedStatus
                });
            }
            return list;
        }

        public static int TodayFinishCount(ServerStore store, Account account)
        {
            DateTime today = store.Now.Date;
            return store.FinishedTrainings.Count(f => f.UserId == account.Id && f.Time.Date == today);
        }

        private static object BaseConfig(ApiRequest r)
        {
            var config = (JObject)r.Store.BaseConfig.DeepClone();
            VersionEntry latest = r.Store.LatestVersion("pc");
            var downloads = new JArray();
            if (latest != null && latest.FileName != null)
            {
                downloads.Add(r.BaseUrl + "files/" + latest.FileName);
            }
            config["version_pc"] = latest != null ? latest.Version : 0;
            config["md5_x86"] = latest != null ? latest.Md5 ?? "" : "";
            config["win_download"] = downloads;
            config["updateInfo_windows"] = latest != null ? latest.Content ?? "" : "";
            config["updateInfo_android"] = config["updateInfo_windows"];
            config["updateInfo_ios"] = config["updateInfo_windows"];
            config["code"] = Api.Success;
            config["msg"] = "成功";
            return config;
        }

        private static object TreatPlanByUser(ApiRequest r)
        {
            Account account = r.User();
            return Api.Ok(PlanJson(r.Store, account));
        }

        private static object CaseInfo(ApiRequest r)
        {
            Account account = r.User();
            if (account.CaseInfo == null)
            {
                throw new ApiError("10001", "没有病例");
            }
            return Api.Ok(new JObject
            {
                ["userId"] = account.Id,
                ["ratio1"] = account.CaseInfo.Ratio1,
                ["ratio2"] = account.CaseInfo.Ratio2,
                ["fuseType"] = account.CaseInfo.FuseType
            });
        }

        // {projectId, treatTime (seconds left), completed, eyeCompletedStatus}. When the last
        // unfinished item completes, the whole plan counts as one training finished today and the
        // plan starts again for the next one.
        private static object NewUpdateTreatInfo(ApiRequest r)
        {
            Account account = r.User();
            int projectId = r.Int("projectId");
            PlanItem item = account.TreatPlan.FirstOrDefault(p => p.ProjectId == projectId);
            if (item == null)
            {
                throw new ApiError("10001", "训练项目不存在");
            }
            item.TreatTime = Math.Max(0, r.Int("treatTime"));
            item.Completed = r.Bool("completed");
            item.EyeCompletedStatus = r.Int("eyeCompletedStatus");
            if (item.Completed && account.TreatPlan.All(p => p.Completed))
            {
                r.Store.FinishedTrainings.Add(new FinishedTraining { UserId = account.Id, Time = r.Store.Now });
                foreach (var p in account.TreatPlan)
                {
                    p.Completed = false;
                    p.TreatTime = 0;
                    p.EyeCompletedStatus = 0;
                }
            }
            return Api.Ok(null, "更新成功");
        }

        // {sceneName, type, checkMode, sceneType}: the first entry of a calendar day takes one
        // training day (lifelong accounts are never charged); the entry's id is the gameRecordId
        // that the record uploaded after the game carries.
        private static object ReduceDays(ApiRequest r)
        {
            ServerStore store = r.Store;
            Account account = r.User();
            if (account.Available == 0)
            {
                throw new ApiError("10004", "账号已停用，无法训练");
            }
            DateTime now = store.Now;
            bool chargedToday = store.Charges.Any(c => c.UserId == account.Id && c.DayCharged && c.Time.Date == now.Date);
            bool charge = !chargedToday && account.ApplyLifelongUserStatus == 0;
            if (charge && account.ExpirationDays <= 0)
            {
                throw new ApiError("10002", "剩余训练天数不足，请尽快去医院充值");
            }
            if (charge)
            {
                account.ExpirationDays--;
            }
            var session = new ChargeSession
            {
                Id = store.NextId(),
                UserId = account.Id,
                SceneName = r.Str("sceneName"),
                Type = r.Str("type"),
                SceneType = r.Str("sceneType"),
                CheckMode = r.Str("checkMode"),
                Time = now,
                DayCharged = charge
            };
            store.Charges.Add(session);
            JObject answer = Api.Ok(new JObject
            {
                ["gameRecordId"] = session.Id,
                ["expirationDays"] = account.ExpirationDays
            });
            answer["gameRecordId"] = session.Id;
            return answer;
        }

        // ?type (SimultaneousVision, FusionVision, Stereopsis, VisualFineness, VisualStimulation)
        // &device&screenWidth&screenHeight: a check is due when the patient has no check of that
        // type, when the newest one was made on another screen size, or when it is older than
        // baseConfig's onlineInspectionCycle (days).
        private static object CheckIsNeedReCheck(ApiRequest r)
        {
            ServerStore store = r.Store;
            Account account = r.User();
            // The ALB build holds no check scenes (BLL.updateSceneInfoList skips them): its server demands no check.
            if (r.Str("plateform") == "alb")
            {
                return Api.Ok("false", "无需检测");
            }
            string type = r.Str("type", "");
            CheckRecord last = store.CheckRecords
                .Where(c => c.UserId == account.Id && c.Type == type)
                .OrderByDescending(c => c.Id)
                .FirstOrDefault();
            string reason = null;
            if (last == null)
            {
                reason = "请先完成检测再开始训练";
            }
            else
            {
                int width = r.Int("screenWidth");
                int height = r.Int("screenHeight");
                int cycle = (int?)store.BaseConfig["onlineInspectionCycle"] ?? 0;
                if (width > 0 && height > 0 && (last.ScreenWidth != width || last.ScreenHeight != height))
                {
                    reason = "屏幕已更换，请重新检测";
                }
                else if (cycle > 0 && (store.Now - last.CreateTime).TotalDays >= cycle)
                {
                    reason = "距离上次检测已超过" + cycle + "天，请重新检测";
                }
            }
            return Api.Ok(reason != null ? "true" : "false", reason ?? "无需检测");
        }
    }
}
