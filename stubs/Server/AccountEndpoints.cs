// Stand-in for the maker's server: accounts. Login (MainScene.LoginAnsyc), the SMS code and the
// password reset (FindPassword) and the phone check (AccountManager). Passwords are kept as the
// client sends them at login (lower-case MD5 hex); findPass sends the new password in clear, so it
// is stored hashed the same way. The SMS gateway is outside: a code is "sent" by printing the phone
// and the code on the standard output (the start's console).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    internal static class AccountEndpoints
    {
        public static void Register(ServerHost host)
        {
            host.Map("POST", "login_20240220", Login);
            host.Map("GET", "code/mobileValidCode/", MobileValidCode);
            host.Map("POST", "findPass", FindPass);
            host.Map("GET", "checkPhoneIsExit", CheckPhoneIsExit);
        }

        private static object Login(ApiRequest r)
        {
            ServerStore store = r.Store;
            Account account = store.AccountByName(r.Str("email"));
            if (account == null || account.Role != "patient" || account.Password != r.Str("password"))
            {
                throw new ApiError("10001", "账号或密码错误");
            }
            DateTime now = store.Now;
            string token = store.IssueToken(account);
            store.LoginLogs.Add(new LoginLog
            {
                UserId = account.Id,
                Model = r.Str("model"),
                SysInfo = r.Str("sysInfo"),
                Device = r.Str("device_token"),
                Time = now
            });
            int loginCount = store.LoginLogs.Count(l => l.UserId == account.Id && l.Time.Date == now.Date);
            var user = new JObject
            {
                ["email"] = account.Name,
                ["userName"] = account.UserName ?? "",
                ["sex"] = account.Sex,
                ["age"] = account.Age,
                ["idNumber"] = account.IdNumber ?? "",
                ["address"] = account.Address ?? "",
                ["imgUrl"] = account.ImgUrl ?? "",
                ["userTypeContent"] = account.UserTypeContent ?? "",
                ["applyLifelongUserStatus"] = account.ApplyLifelongUserStatus,
                ["mobile"] = account.Mobile ?? ""
            };
            var content = new JObject
            {
                ["haveCaseInfo"] = account.CaseInfo != null ? 1 : 0,
                ["haveTreatPlan"] = account.TreatPlan.Count > 0 ? 1 : 0,
                ["available"] = account.Available.ToString(),
                ["loginCount"] = loginCount,
                ["expirationDays"] = account.ExpirationDays,
                ["todayFinishCount"] = TreatmentEndpoints.TodayFinishCount(store, account),
                ["maxPalyCount"] = account.MaxPalyCount,
                ["token"] = token,
                ["userId"] = account.Id,
                ["user"] = user,
                ["treatPlanList"] = TreatmentEndpoints.PlanJson(store, account)
            };
            return Api.Ok(content, "登录成功");
        }

        // GET code/mobileValidCode/{phone}/{num}?account=
        private static object MobileValidCode(ApiRequest r)
        {
            string[] parts = r.Path.Substring("code/mobileValidCode/".Length).Split('/');
            string phone = parts[0];
            int purpose = 0;
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], out purpose);
            }
            Account account = r.Store.AccountByName(r.Str("account"));
            if (account == null)
            {
                throw new ApiError("10002", "账号不存在");
            }
            if (string.IsNullOrEmpty(phone) || account.Mobile != phone)
            {
                throw new ApiError("10001", "手机号码与账号不符");
            }
            SmsCode sms = new SmsCode
            {
                Mobile = phone,
                Account = account.Name,
                Purpose = purpose,
                Code = r.Store.NewSmsCode(),
                Time = r.Store.Now
            };
            r.Store.SmsCodes.Add(sms);
            Console.WriteLine("(SMS to " + phone + ") 验证码 " + sms.Code);
            return Api.Ok(null, "验证码已发送");
        }

        private static object FindPass(ApiRequest r)
        {
            ServerStore store = r.Store;
            Account account = store.AccountByName(r.Str("userName"));
            string mobile = r.Str("mobile", "");
            if (account == null)
            {
                throw new ApiError("10002", "账号不存在");
            }
            if (account.Mobile != mobile)
            {
                throw new ApiError("10001", "手机号码与账号不符");
            }
            DateTime now = store.Now;
            SmsCode sms = store.SmsCodes.LastOrDefault(c => !c.Used && c.Mobile == mobile && c.Account == account.Name);
            if (sms == null || sms.Code != r.Str("code") || (now - sms.Time).TotalMinutes > 10)
            {
                throw new ApiError("10003", "验证码错误或已过期");
            }
            string password = r.Str("password", "");
            if (password != r.Str("confirmPassword", ""))
            {
                throw new ApiError("10004", "两次密码输入不相同");
            }
            if (password.Length < 6 || password.Length > 15)
            {
                throw new ApiError("10004", "密码长度在6到15位");
            }
            sms.Used = true;
            account.Password = ServerStore.Md5Hex(password);
            return Api.Ok(null, "密码修改成功");
        }

        private static object CheckPhoneIsExit(ApiRequest r)
        {
            string mobile = r.Str("mobile", "");
            if (mobile.Length > 0 && r.Store.Accounts.Any(a => a.Mobile == mobile))
            {
                return Api.Fail("10001", "该手机号已注册");
            }
            return Api.Ok(null, "该手机号未注册");
        }
    }
}
