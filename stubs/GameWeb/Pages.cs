// Stand-in for the game's web backend (not the real one): the PHP pages the game posts to, with
// the accounts kept in memory. Each answer has the XML shape and codes the client in
// src/Menu.Web.cs and src/Server.cs reads (element names, Users/User or Best_Users/best_user).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace GameWeb
{
    public class BadRequest : Exception { public BadRequest(string m) : base(m) { } }

    public class Account
    {
        public string Name, Mail, Mobile, Pass, LoginDate, LastReqDate = "-";
        public int Score, TotalScore, Money, Kills, Deaths;
    }

    public class Pages
    {
        const string BW = "/products/black_and_white/"; // paths match in any case
        /// <summary>The profile's change and cash buttons are greyed below this (src/Menu.Gui.cs profile page).</summary>
        public const int CashMinimum = 250000;
        public const int TopCount = 20; // "لیست 20 نفر برتر بازی"
        readonly List<Account> accounts = new List<Account>();
        int visits, dayVisits;
        string visitDay = "";

        public List<Account> Accounts { get { lock (accounts) return accounts.ToList(); } }

        public static string Today()
        {
            var pc = new PersianCalendar(); var d = DateTime.Now;
            return $"{pc.GetYear(d):0000}/{pc.GetMonth(d):00}/{pc.GetDayOfMonth(d):00}";
        }

        /// <summary>The answer text for a page path, or null when the path is no page.</summary>
        public string Answer(string path, Dictionary<string, string> f)
        {
            lock (accounts)
            {
                switch (path.ToLowerInvariant())
                {
                    case BW + "sign_in_v1_2.php": Need(f, "nhb_signin"); return SignIn(f);
                    case BW + "login_v1_2.php": Need(f, "nhb_login"); return Users("login", Register(f));
                    case BW + "pass_reminder.php": Need(f, "pass_reminder"); return Users("pass", Reminder(f));
                    case BW + "edit_profile_data_v1_1.php": return Users("edit", Edit(f));
                    case BW + "change_to_cash.php": Need(f, "change"); return Users("change", Change(f));
                    case BW + "cash_request.php": Need(f, "cash"); return Cash(f);
                    case BW + "count_users_v1_2.php": Need(f, "total_users"); return CountUsers();
                    case BW + "best_users.php": Need(f, "top_user"); return Best(f);
                    case BW + "star_record.php": Need(f, "record"); return Users("record", Record(f));
                    default: return null;
                }
            }
        }

        static void Need(Dictionary<string, string> f, string action)
        {
            if (Get(f, "action") != action) throw new BadRequest("action must be " + action);
        }

        static string Get(Dictionary<string, string> f, string k) => f.TryGetValue(k, out var v) ? v.Trim() : "";

        static string Users(params object[] nameValues)
        {
            var user = new XElement("User");
            for (int i = 0; i + 1 < nameValues.Length; i += 2) user.Add(new XElement((string)nameValues[i], nameValues[i + 1]));
            return new XElement("Users", user).ToString(SaveOptions.DisableFormatting);
        }

        Account Find(string mail) => accounts.FirstOrDefault(a => string.Equals(a.Mail, mail, StringComparison.OrdinalIgnoreCase));
        Account Owner(Dictionary<string, string> f) { var a = Find(Get(f, "mail")); return a != null && a.Pass == Get(f, "pass") ? a : null; }
        static bool ValidMail(string m) => Regex.IsMatch(m, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        static bool ValidPass(string p) => Regex.IsMatch(p, @"^[0-9]{4,6}$");
        static bool ValidName(string n) => n.Length > 0 && n.Length <= 25 && Regex.IsMatch(n, "^[a-zA-Z0-9@#* ]+$");

        // sign: 0 signed in (box 10, profile filled), 1 unknown mail (11), 2 wrong password (12)
        string SignIn(Dictionary<string, string> f)
        {
            var a = Find(Get(f, "mail"));
            if (a == null) return Users("sign", 1);
            if (a.Pass != Get(f, "pass")) return Users("sign", 2);
            return Users("sign", 0, "name", a.Name, "mail", a.Mail, "mobile", a.Mobile, "login_date", a.LoginDate,
                "score", a.Score, "total_score", a.TotalScore, "money", a.Money, "kills", a.Kills, "deaths", a.Deaths,
                "last_req_date", a.LastReqDate);
        }

        // login: 0 stored (box 9), 1 mail not valid (6), 2 mobile taken (7), 3 mail taken (8),
        // 4 failed (2), 5 mobile not valid (4), 6 name taken (32)
        int Register(Dictionary<string, string> f)
        {
            string mail = Get(f, "mail"), mobile = Get(f, "mobile"), name = Get(f, "name"), pass = Get(f, "pass");
            if (!ValidMail(mail)) return 1;
            if (!Regex.IsMatch(mobile, "^09[0-9]{9}$")) return 5;
            if (!ValidName(name) || !ValidPass(pass)) return 4;
            if (Find(mail) != null) return 3;
            if (accounts.Any(a => a.Mobile == mobile)) return 2;
            if (accounts.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))) return 6;
            accounts.Add(new Account { Mail = mail, Mobile = mobile, Name = name, Pass = pass, LoginDate = Today() });
            return 0;
        }

        // pass: 0 known mail, nothing is sent (box 21), 1 mail not valid (6), 2 unknown mail (11)
        int Reminder(Dictionary<string, string> f)
        {
            string mail = Get(f, "mail");
            return !ValidMail(mail) ? 1 : Find(mail) == null ? 2 : 0;
        }

        // edit_name -> edit: 0 done (box 19), 1 failed (18), 2 name taken (32)
        // edit_pass -> edit: 0 done (box 20), 1 failed or the old pass is wrong (18)
        int Edit(Dictionary<string, string> f)
        {
            var a = Find(Get(f, "mail"));
            string action = Get(f, "action");
            if (action == "edit_name")
            {
                string name = Get(f, "new_name");
                if (a == null || !ValidName(name)) return 1;
                if (accounts.Any(o => o != a && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase))) return 2;
                a.Name = name;
                return 0;
            }
            if (action == "edit_pass")
            {
                string pass = Get(f, "new_pass");
                if (a == null || a.Pass != Get(f, "pass") || !ValidPass(pass)) return 1;
                a.Pass = pass;
                return 0;
            }
            throw new BadRequest("action must be edit_name or edit_pass");
        }

        // change: 0 score moved into money, as the client shows it after (box 23); else failed (18)
        int Change(Dictionary<string, string> f)
        {
            var a = Owner(f);
            if (a == null || a.Score < CashMinimum) return 1;
            a.Money += a.Score; a.Score = 0;
            return 0;
        }

        // cash: 0 request taken, money and score emptied, date of the request (box 24); else failed (18)
        string Cash(Dictionary<string, string> f)
        {
            var a = Owner(f);
            if (a == null || a.Money < CashMinimum) return Users("cash", 1);
            a.Money = 0; a.Score = 0; a.LastReqDate = Today();
            return Users("cash", 0, "date", a.LastReqDate);
        }

        // Users/User: num (accounts), total_day_visit, total_visit; each call is one visit.
        string CountUsers()
        {
            string today = Today();
            if (visitDay != today) { visitDay = today; dayVisits = 0; }
            visits++; dayVisits++;
            return Users("num", accounts.Count, "total_day_visit", dayVisits, "total_visit", visits);
        }

        // Best_Users/best_user: the top 20 by karma (total score from star_record), then the
        // asking player's own row with its rank when it is not among them.
        string Best(Dictionary<string, string> f)
        {
            var ranked = accounts.Select((a, i) => (a, i)).OrderByDescending(x => x.a.TotalScore).ThenByDescending(x => x.a.Kills)
                .ThenBy(x => x.a.Deaths).ThenBy(x => x.i).Select(x => x.a).ToList();
            var root = new XElement("Best_Users");
            for (int r = 0; r < ranked.Count; r++)
            {
                var a = ranked[r];
                if (r >= TopCount && !string.Equals(a.Mail, Get(f, "mail"), StringComparison.OrdinalIgnoreCase)) continue;
                root.Add(new XElement("best_user", new XElement("name", a.Name), new XElement("mail", a.Mail), new XElement("kill", a.Kills),
                    new XElement("death", a.Deaths), new XElement("rank", r + 1), new XElement("karma", a.TotalScore)));
            }
            return root.ToString(SaveOptions.DisableFormatting);
        }

        // record: 0 added to the account's score, total score, kills and deaths; 1 unknown mail.
        int Record(Dictionary<string, string> f)
        {
            var a = Find(Get(f, "mail"));
            if (a == null) return 1;
            if (!int.TryParse(Get(f, "karma"), out int karma) || !int.TryParse(Get(f, "kill"), out int kill) || !int.TryParse(Get(f, "death"), out int death)
                || kill < 0 || death < 0) throw new BadRequest("karma, kill and death must be numbers");
            a.Score = Math.Max(0, a.Score + karma);
            a.TotalScore = Math.Max(0, a.TotalScore + karma);
            a.Kills += kill; a.Deaths += death;
            return 0;
        }
    }
}
