/*
 * Integration tests for the contacts sync pages and the notice settings, run against a stub
 * organisation API at ORGAPI_URL. A test reads the stub's organisation, puts a changed copy in its
 * place, and triggers a sync. The sync runs either as the scheduled call (a GET with from=exe in a
 * fresh, cookie-less Browser) or by pressing the page's button. The outcome is read back from the
 * user list while signed in as manager. The finally blocks put the stub's organisation back and
 * rerun the WeChat Work sync. Restoring does the same for the repository files that the settings
 * pages write.
 */
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static AuthTest.ExamSite;

namespace AuthTest
{
    /// <summary>Contacts sync from WeChat Work, DingTalk (the stand-in in stubs/OrgApi) and the directory (slapd),
    /// and the notice settings; users are read back through the user list.</summary>
    [TestClass]
    public class ContactsSyncTest
    {
        /// <summary>
        /// This default applies when ORGAPI_URL is unset. The trailing slash is trimmed so that
        /// paths such as /_stub/org join without a doubled slash.
        /// </summary>
        static readonly string Api = (Environment.GetEnvironmentVariable("ORGAPI_URL") ?? "http://127.0.0.1:9100").TrimEnd('/');
        /// <summary>
        /// Shared by every test for the stub's control endpoints. The site itself is driven through
        /// Browser instances.
        /// </summary>
        static readonly HttpClient http = new HttpClient();
        const string Qywx = "/admin/admin/usertb_qywx.aspx", Dd = "/admin/admin/usertb_dd.aspx", Ad = "/oa/admin/UserTb_ad.aspx";

        /// <summary>
        /// The stub's current organisation, whose departments and users arrays OrgWith extends.
        /// </summary>
        static JsonObject Org() => JsonNode.Parse(http.GetStringAsync(Api + "/_stub/org").Result).AsObject();
        /// <summary>
        /// Replaces the stub's whole organisation. A non-success status fails the test at once.
        /// </summary>
        static void SetOrg(JsonObject org) => http.PutAsync(Api + "/_stub/org", new StringContent(org.ToJsonString())).Result.EnsureSuccessStatusCode();
        /// <summary>
        /// The newest message the stub received. Last throws when the list is empty, so a notice
        /// that was never sent fails the test.
        /// </summary>
        static JsonNode LastMessage() => JsonNode.Parse(http.GetStringAsync(Api + "/_stub/messages").Result).AsArray().Last();

        /// <summary>The organisation with one more user in the department (and, if given, a new department).</summary>
        static JsonObject OrgWith(JsonObject org, string user, int dept, string newDept = null, int parent = 0)
        {
            // A deep clone leaves the caller's org untouched, so it can still be set back in a
            // finally block.
            var o = org.DeepClone().AsObject();
            if (newDept != null) o["departments"].AsArray().Add(new JsonObject { ["id"] = dept, ["name"] = newDept, ["parentid"] = parent, ["order"] = 9 });
            o["users"].AsArray().Add(new JsonObject { ["userid"] = user, ["name"] = "钱九", ["department"] = dept, ["position"] = "职员", ["mobile"] = "13800000009", ["email"] = user + "@example.org", ["telephone"] = "" });
            return o;
        }

        /// <summary>Runs a sync as the scheduled task calls it (?from=exe...) with a new session.</summary>
        static WebPage Run(string path)
        {
            // A new Browser carries no cookies, so the page is reached with no sign-in.
            using var b = new Browser();
            return b.Get(path);
        }

        /// <summary>Presses the page's button as an administrator would.</summary>
        static WebPage Press(string path, string button)
        {
            using var b = new Browser();
            // The fetched page is posted back with the button's name and the caption 同步. As
            // Browser.PostBack describes, this presses that button.
            var page = b.PostBack(b.Get(path), F(button, "同步"));
            // A failed sync shows as a non-200 status, and the page text becomes the assertion
            // message.
            Assert.AreEqual(System.Net.HttpStatusCode.OK, page.Status, page.Text);
            return page;
        }

        /// <summary>The user list's row of the user (searched by user name as the administrator), or null.</summary>
        static string UserRow(string username)
        {
            using var b = new Browser();
            // The user list is searched as the administrator.
            NewSignIn(b, "manager", NewPwd);
            var page = b.Get("/ServiceDesk/Admin/UserLists.aspx");
            // The search box's form name carries its container prefix. The search link shares that
            // prefix, so its event target is made by replacing the id inside the name.
            string name = Browser.Name(page, "txt_username");
            page = b.PostBack(page, F(name, username), name.Replace("txt_username", "lb_search"));
            // Matches one row holding a link whose text ends with the user name; ((?!</tr>).)*
            // keeps the match inside that row. The user name goes into the pattern unescaped, so
            // callers pass plain letters.
            var m = Regex.Match(page.Html, @"<tr>((?!</tr>).)*>" + username + @"</a>((?!</tr>).)*</tr>", RegexOptions.Singleline);
            return m.Success ? m.Value : null;
        }

        /// <summary>Restores the repository's files that the settings pages write, whatever the test did.</summary>
        static void Restoring(Action test, params string[] files)
        {
            // Maps each full path under 001_Exam/src to its bytes before the test runs.
            var saved = files.Select(f => Path.Combine(TestEnv.RepoRoot, "001_Exam", "src", f)).ToDictionary(p => p, File.ReadAllBytes);
            try { test(); }
            finally
            {
                // The site restarts when web.config changes, and a restarted site has forgotten the sign-ins: wait for that.
                using var signedIn = new Browser();
                // A session opened before anything is restored. Once a restart loses it, the
                // welcome text disappears from its page.
                NewSignIn(signedIn, "student1", NewPwd);
                bool config = false;
                foreach (var kv in saved)
                    if (!File.ReadAllBytes(kv.Key).SequenceEqual(kv.Value)) { File.WriteAllBytes(kv.Key, kv.Value); config |= kv.Key.EndsWith("web.config"); }
                // When web.config was rewritten, polls every 500 ms, at most 60 times (30 s),
                // while the old session still sees its welcome.
                for (int i = 0; config && i < 60 && signedIn.Get("/Exam/Exam/default.aspx").Text.Contains("欢迎，student1"); i++) Thread.Sleep(500);
                // Resyncs from WeChat Work so the user list matches the stub's organisation again.
                Run(Qywx + "?from=exe");
            }
        }

        [TestMethod]
        public void WeChatWorkSyncFillsUserList()
        {
            // The stub's seeded users zhaoliu and sunqi must appear under 数学组 and 后勤处.
            Press(Qywx, "tb_user");
            StringAssert.Contains(UserRow("zhaoliu"), "数学组");
            StringAssert.Contains(UserRow("sunqi"), "后勤处");
        }

        [TestMethod]
        public void WeChatWorkSyncFollowsMovesAndRemovals()
        {
            // The original organisation, set back in finally whatever fails.
            var org = Org();
            try
            {
                // qianjiu joins department 3 and zhaoliu moves to department 4. The assertions
                // below expect these to be 数学组 and 后勤处.
                var moved = OrgWith(org, "qianjiu", 3);
                moved["users"].AsArray().First(u => (string)u["userid"] == "zhaoliu")["department"] = 4;
                SetOrg(moved);
                // A plain scheduled sync must apply both the move and the new user.
                StringAssert.Contains(Run(Qywx + "?from=exe").Text, "操作成功");
                StringAssert.Contains(UserRow("zhaoliu"), "后勤处");
                StringAssert.Contains(UserRow("qianjiu"), "数学组");

                SetOrg(org);
                // With del=1 the sync removes qianjiu, who left the organisation, and it must keep
                // manager, who is still present.
                StringAssert.Contains(Run(Qywx + "?from=exe&del=1").Text, "操作成功");
                Assert.IsNull(UserRow("qianjiu"));
                StringAssert.Contains(UserRow("zhaoliu"), "数学组");
                Assert.IsNotNull(UserRow("manager"), "a user still in WeChat Work was deleted");
            }
            finally { SetOrg(org); }
        }

        [TestMethod]
        public void StagedWeChatWorkSync()
        {
            // Departments and staff are synced first on their own pages. UserTb then builds the
            // user list, whose row shows the full path 总部-教务处-数学组.
            StringAssert.Contains(Press("/admin/Wx_Dept_Tongbu.aspx", "btn_dept_tb").Html, "操作成功");
            StringAssert.Contains(Press("/admin/Wx_Users_TongBu.aspx", "btn_staff_tb").Html, "操作成功");
            try
            {
                StringAssert.Contains(Press("/Car/admin/UserTb.aspx", "tb_user").Html, "操作成功");
                StringAssert.Contains(UserRow("zhaoliu"), "总部-教务处-数学组");
            }
            finally { Run(Qywx + "?from=exe"); }
        }

        [TestMethod]
        public void DingTalkSyncFetchesEveryLevel()
        {
            var org = Org();
            try
            {
                // Adds department 5, 代数组, under department 3 with qianjiu in it, so the sync has
                // to fetch a second level of departments.
                SetOrg(OrgWith(org, "qianjiu", 5, "代数组", 3));
                Press(Dd, "tb_user");
                StringAssert.Contains(UserRow("qianjiu"), "代数组");
                StringAssert.Contains(UserRow("zhaoliu"), "数学组");

                SetOrg(org);
                // With del=1, qianjiu disappears once the original organisation is back, and
                // manager must remain.
                StringAssert.Contains(Run(Dd + "?from=exe&del=1").Text, "操作成功");
                Assert.IsNull(UserRow("qianjiu"));
                Assert.IsNotNull(UserRow("manager"), "a user still in DingTalk was deleted");
            }
            finally { SetOrg(org); }
        }

        [TestMethod]
        public void DirectorySyncFillsUserListAndRemovesOthers()
        {
            try
            {
                // A WeChat Work sync first gives a known starting list that includes zhaoliu.
                Run(Qywx + "?from=exe");
                // The directory sync adds zhouba. zhaoliu, who is not in the directory, survives
                // while deletion is off.
                Press(Ad, "tb_user");
                StringAssert.Contains(UserRow("zhouba"), "后勤处");
                Assert.IsNotNull(UserRow("zhaoliu"));

                // With del=1, zhaoliu must go, and manager stays under 教务处.
                StringAssert.Contains(Run(Ad + "?from=exe&del=1").Text, "操作成功");
                Assert.IsNull(UserRow("zhaoliu"), "a user not in the directory was kept");
                StringAssert.Contains(UserRow("manager"), "教务处");
            }
            finally { Run(Qywx + "?from=exe"); }
        }

        [TestMethod]
        public void WrongSecretOrExpiredTokenIsRefused() => Restoring(() =>
        {
            using var b = new Browser();
            var page = b.Get("/Car/admin/qywx_setting_1.aspx");
            // The current secret is kept so it can be saved back after the failing run.
            string secret = page.InputValue("txt_appSecret");
            // Saving a wrong secret must make the next scheduled sync fail.
            b.PostBack(page, F("txt_appSecret", "wrong", "btn_save", "保存"));
            Assert.IsFalse(Run(Qywx + "?from=exe").Text.Contains("操作成功"), "a wrong secret was taken");
            b.PostBack(b.Get("/Car/admin/qywx_setting_1.aspx"), F("txt_appSecret", secret, "btn_save", "保存"));
            StringAssert.Contains(Run(Qywx + "?from=exe").Text, "操作成功");

            // Expires the stub's token. The next sync must fail without deleting anyone, as
            // zhaoliu's row confirms.
            http.PostAsync(Api + "/_stub/expire", null).Result.EnsureSuccessStatusCode();
            Assert.IsFalse(Run(Qywx + "?from=exe").Text.Contains("操作成功"), "an expired token was taken");
            Assert.IsNotNull(UserRow("zhaoliu"));
            // After saving qywx_setting_3 with no changes, the sync must succeed again.
            b.PostBack(b.Get("/Car/admin/qywx_setting_3.aspx"), F("btn_save", "保存"));
            StringAssert.Contains(Run(Qywx + "?from=exe").Text, "操作成功");
        }, "app_data/qywx_config.xml");

        [TestMethod]
        public void NoticeSettingsSaveAndTestNoticesArrive() => Restoring(() =>
        {
            using var b = new Browser();
            // Each entry is a settings page, the api name the stub records for its notices, and
            // the text expected in the test notice.
            foreach (var (path, api, text) in new[] { ("/admin/admin/Qywx_setting_2.aspx", "wechat", "企业微信配置正确"), ("/admin/admin/DingTalk_Setting_2.aspx", "dingtalk", "钉钉配置正确") })
            {
                var page = b.Get(path);
                // The notice box must start unticked. The whole page is searched for "checked".
                Assert.IsFalse(page.Html.Contains("checked"), path);
                StringAssert.Contains(b.PostBack(page, F(Browser.Name(page, "cb_wx_notice"), "on", Browser.Name(page, "btn_save"), "保存")).Html, "操作成功");
                // Saving writes web.config and restarts the site, so the page is polled until it
                // shows the box ticked.
                page = ExamAdminTest.Settled(b, path, p => p.Html.Contains("checked"));
                StringAssert.Contains(page.Html, "checked");
                b.PostBack(page, F(Browser.Name(page, "txt_toUser"), "teacher", Browser.Name(page, "btn_test"), "发送测试通知"));
                var msg = LastMessage();
                Assert.AreEqual(api, (string)msg["api"]);
                Assert.AreEqual("teacher", (string)msg["to"]);
                StringAssert.Contains(Regex.Unescape(msg["body"].ToJsonString()), text);
            }
        }, "web.config");

        [TestMethod]
        public void WeChatWorkSettingsSaveToTheirFile() => Restoring(() =>
        {
            using var b = new Browser();
            // Restoring covers both web.config and app_data/qywx_config.xml, which these pages
            // write.
            b.PostBack(b.Get("/Car/admin/qywx_setting_1.aspx"), F("txt_agentId", "1000009", "btn_save", "保存"));
            Assert.AreEqual("1000009", b.Get("/Car/admin/qywx_setting_1.aspx").InputValue("txt_agentId"));

            b.PostBack(b.Get("/Car/admin/qywx_server_setting_2.aspx"), F("txt_token", "msgtoken2", "btn_save", "保存"));
            var page = b.Get("/Car/admin/qywx_server_setting_2.aspx");
            Assert.AreEqual("msgtoken2", page.InputValue("txt_token"));
            // Ticks the box by posting with cb_wx_notice as __EVENTTARGET. Only the status is
            // checked here, and the saved state is checked after the restart.
            Assert.AreEqual(System.Net.HttpStatusCode.OK, b.PostBack(page, F("cb_wx_notice", "on"), "cb_wx_notice").Status);
            page = ExamAdminTest.Settled(b, "/Car/admin/qywx_server_setting_2.aspx", p => p.Html.Contains("checked"));
            StringAssert.Contains(page.Html, "checked");
            b.PostBack(page, F("txt_toUser", "manager", "btn_test", "发送测试通知"));
            var msg = LastMessage();
            Assert.AreEqual("manager", (string)msg["to"]);
            // The test notice must carry the agent id saved above, 1000009, as a number.
            Assert.AreEqual(1000009, (int)msg["body"]["agentid"]);

            // The token on qywx_setting_3 is saved apart from the one on qywx_server_setting_2.
            b.PostBack(b.Get("/Car/admin/qywx_setting_3.aspx"), F("txt_token", "eventtoken2", "btn_save", "保存"));
            Assert.AreEqual("eventtoken2", b.Get("/Car/admin/qywx_setting_3.aspx").InputValue("txt_token"));
        }, "web.config", "app_data/qywx_config.xml");
    }
}
