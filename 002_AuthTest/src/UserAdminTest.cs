/*
 * Tests the user administration screens under /admin and /ServiceDesk, plus a Worklog password
 * reset, through Browser sessions signed in with ExamSite.NewSignIn. The full names of server
 * controls are looked up on each page with Browser.Name. Link buttons are fired by posting back to
 * the target found in their __doPostBack call. Two tests go outside the site: MailTo polls the
 * Maildir folder that TestEnv names, and RoleMembershipRemoved inserts a row into the Portal
 * SQLite file directly. CompanyNameSetting puts the old name back in a finally.
 */
using System.Text;
using Microsoft.Data.Sqlite;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The user administration (admin/admin, ServiceDesk/Admin, Dotnet/Admin), signed in as the administrator.</summary>
    [TestClass]
    public class UserAdminTest
    {
        /// <summary>
        /// The caller owns the returned browser and disposes it with using.
        /// </summary>
        static Browser Manager()
        {
            var b = new Browser();
            ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
            return b;
        }

        /// <summary>The id of the list row that shows the text (its ticked box's value).</summary>
        static string RowId(WebPage p, string text) => Regex.Match(ExamSite.Row(p, text), @"value=""(\d+)""").Groups[1].Value;

        /// <summary>The control a link button with the given id posts back as.</summary>
        static string Link(WebPage p, string id) => Regex.Match(p.Html, @"__doPostBack\(&#39;([^&]*" + id + ")&#39;").Groups[1].Value;

        /// <summary>
        /// Adds a department with order 7, changes its order to 3 through the row's own box and
        /// lb_update_order, then deletes it by id.
        /// </summary>
        [TestMethod]
        public void DepartmentsAddReorderDelete()
        {
            using var b = Manager();
            string name = ExamSite.Unique("部门");
            var page = b.Get("/admin/admin/UserDept.aspx");
            // The page is fetched again after the save instead of reading the post-back's answer,
            // and the new row is found in it.
            page = b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "txt_catname")] = name, [Browser.Name(page, "txt_orderid")] = "7", [Browser.Name(page, "btn_save")] = "添加" });
            page = b.Get("/admin/admin/UserDept.aspx");
            string row = ExamSite.Row(page, name), id = RowId(page, name);
            StringAssert.Contains(row, "value=\"7\"");

            // Each row has its own txt_orderid box, so the full name is taken from this row's
            // HTML.
            var order = Regex.Match(row, @"name=""([^""]*txt_orderid)""").Groups[1].Value;
            // Only the row's order box is sent, with lb_update_order's control name as the
            // post-back target.
            b.PostBack(page, new Dictionary<string, string> { [order] = "3" }, Link(page, "lb_update_order"));
            page = b.Get("/admin/admin/UserDept.aspx");
            StringAssert.Contains(ExamSite.Row(page, name), "value=\"3\"");

            // hf_ids carries comma-separated ids; here the department's id is followed by ,x, and
            // the department must still be gone afterwards.
            b.PostBack(page, new Dictionary<string, string> { ["hf_ids"] = id + ",x", [Browser.Name(page, "btn_del")] = "删除" });
            Assert.IsFalse(b.Get("/admin/admin/UserDept.aspx").Html.Contains(name));
        }
    
        /// <summary>The headers and the decoded (base64) body of the mails the SMTP server received for the address.</summary>
        static string MailTo(string to)
        {
            // Polls up to 50 times, 200 ms apart (about 10 s), and stops after the first pass that
            // finds any mail to the address.
            var all = new StringBuilder();
            for (int i = 0; i < 50 && all.Length == 0; i++, Thread.Sleep(200))
                if (Directory.Exists(TestEnv.MailDir))
                    foreach (var raw in Directory.GetFiles(TestEnv.MailDir).Select(File.ReadAllText).Where(r => r.Contains("To: " + to)))
                    {
                        // The headers end at the first blank line; the rest is taken as one base64
                        // body, with its line breaks removed before decoding.
                        int body = raw.IndexOf("\n\n");
                        // The header text is kept and the decoded UTF-8 body appended, so callers
                        // can match text from either.
                        all.Append(raw, 0, body).Append(Encoding.UTF8.GetString(Convert.FromBase64String(raw.Substring(body).Replace("\n", "").Replace("\r", ""))));
                    }
            return all.ToString();
        }

        /// <summary>The users list filtered by user name (and department).</summary>
        static WebPage Find(Browser b, string user, string dept = "")
        {
            var page = b.Get("/ServiceDesk/Admin/UserLists.aspx");
            // The search link button is the post-back target; the default empty dept is posted as
            // ddl_dept's value.
            return b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "txt_username")] = user, [Browser.Name(page, "ddl_dept")] = dept }, Link(page, "lb_search"));
        }

        [TestMethod]
        public void UserAddedWithMailEditedDeleted()
        {
            // Adds a user with a notice mail, checks the mail, finds the user by name and
            // department, renames the user, and deletes it.
            using var b = Manager();
            string user = ExamSite.Unique("u"), mail = user + "@example.com";
            var page = b.Get("/admin/admin/UserEditUser.aspx");
            string N(string id) => Browser.Name(page, id);
            // cb_notice is sent as on, and MailTo then waits for the mail that carries the user
            // name and password.
            b.PostBack(page, new Dictionary<string, string> { [N("username")] = user, [N("password")] = "pw1234", [N("email")] = mail, [N("displayname")] = "赵六",
                [N("department")] = "财务处", [N("sex")] = "女", [N("cb_notice")] = "on", [N("add")] = "添加" });
            string text = MailTo(mail);
            StringAssert.Contains(text, "用户名为 " + user);
            StringAssert.Contains(text, "pw1234");

            page = Find(b, user);
            string uid = RowId(page, user);
            StringAssert.Contains(ExamSite.Row(page, user), "赵六");
            // The user was added under 财务处, so filtering by 教务处 must not show the user's link
            // text.
            Assert.IsFalse(Find(b, user, "教务处").Html.Contains(">" + user + "</a>"), "the department filter leaves out users of other departments");

            page = b.Get("/admin/admin/UserEditUser.aspx?id=" + uid);
            Assert.AreEqual("赵六", page.InputValue(Browser.Name(page, "displayname")));
            // Only displayname and the save button are sent, leaving the password box empty.
            b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "displayname")] = "赵七", [Browser.Name(page, "update")] = "保存" });
            StringAssert.Contains(ExamSite.Row(Find(b, user), user), "赵七");
            // A separate browser signs in with the first password; landing anywhere but the logon
            // page shows it still works.
            using (var u = new Browser())
                Assert.AreNotEqual(ExamSite.NewLogon, ExamSite.NewSignIn(u, user, "pw1234").Url.AbsolutePath, "an empty password on edit keeps the old one");

            page = b.Get("/admin/admin/UserEditUser.aspx?id=" + uid);
            // Posting the del button on the user's edit page removes the user from the search
            // results.
            b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "del")] = "删除" });
            Assert.IsFalse(Find(b, user).Html.Contains(">" + user + "</a>"));
        }
    
        [TestMethod]
        public void ServiceDeskUsersRolesDepartmentsUpload()
        {
            // An anonymous browser is sent to the logon page, and student1, once signed in, to
            // deny.aspx.
            using (var s = new Browser())
            {
                Assert.AreEqual(ExamSite.NewLogon, s.Get("/ServiceDesk/Admin/UserLists.aspx").Url.AbsolutePath);
                ExamSite.NewSignIn(s, "student1", ExamSite.NewPwd);
                Assert.AreEqual("/ServiceDesk/deny.aspx", s.Get("/ServiceDesk/Admin/UserLists.aspx").Url.AbsolutePath);
            }
            using var b = Manager();
            string user = ExamSite.Unique("sd");
            var page = b.Get("/ServiceDesk/Admin/UserEditUser.aspx");
            b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "username")] = user, [Browser.Name(page, "password")] = "123456", [Browser.Name(page, "add")] = "添加" });
            page = Find(b, user);
            // The new user is deleted from the search results with its id in hf_ids.
            b.PostBack(page, new Dictionary<string, string> { ["hf_ids"] = RowId(page, user), [Browser.Name(page, "btn_del")] = "删除" });
            Assert.IsFalse(Find(b, user).Html.Contains(">" + user + "</a>"));

            // Roles and departments share one add and delete form, apart from the second box,
            // txt_roletype or txt_orderid, filled with 1.
            foreach (var (url, box) in new[] { ("/ServiceDesk/Admin/UserRoles.aspx", "txt_roletype"), ("/ServiceDesk/Admin/UserDept.aspx", "txt_orderid") })
            {
                string name = ExamSite.Unique("r");
                page = b.Get(url);
                b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "txt_catname")] = name, [Browser.Name(page, box)] = "1", [Browser.Name(page, "btn_save")] = "添加" });
                page = b.Get(url);
                b.PostBack(page, new Dictionary<string, string> { ["hf_ids"] = RowId(page, name), [Browser.Name(page, "btn_del")] = "删除" });
                Assert.IsFalse(b.Get(url).Html.Contains(name));
            }

            // PostBackFiles gets a WebPage built by hand with Upload.aspx's address and empty
            // HTML, so the post goes straight to that address with one file field named file and
            // no other fields.
            var upload = b.PostBackFiles(new WebPage { Url = new Uri(TestEnv.SiteUrl + "/ServiceDesk/Api/Upload.aspx"), Html = "" },
                new Dictionary<string, string>(), ("file", "a.txt", Encoding.UTF8.GetBytes("hello upload")));
            // The answer must be exactly a JSON object with a single name property; its value is
            // the path that serves the file back.
            string path = Regex.Match(upload.Html, @"^\{""name"":""([^""]+)""\}$").Groups[1].Value;
            Assert.AreEqual("hello upload", b.Get(path).Html);
        }
    
        [TestMethod]
        public void CompanyNameSetting()
        {
            using var b = Manager();
            // Writes the name; the site restarts, which ends the session: sign in again until the copyright line shows it.
            void Set(string name)
            {
                var page = b.Get("/ServiceDesk/Admin/Default.aspx");
                b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "txt_companyname")] = name, [Browser.Name(page, "btn_companyname")] = "保存" });
                // restarted records that a logon page has been seen, so a list page from before
                // the restart cannot end the wait.
                bool restarted = false;
                var list = ExamAdminTest.Settled(b, "/ServiceDesk/Admin/UserLists.aspx", p =>
                {
                    if (p.Url.AbsolutePath != ExamSite.NewLogon) return restarted && p.Html.Contains(name + "</div>");
                    restarted = true;
                    ExamSite.NewSignIn(b, "manager", ExamSite.NewPwd);
                    return false;
                });
                StringAssert.Contains(list.Html, "&copy; " + DateTime.Today.Year + " " + name + "</div>");
            }
            // The name in the box before the test is what the finally writes back.
            string old = b.Get("/ServiceDesk/Admin/Default.aspx").InputValue("txt_companyname");
            try { Set(ExamSite.Unique("公司")); }
            finally { Set(old); }
        }

        [TestMethod]
        public void RoleMembershipRemoved()
        {
            // Adds a user, makes it a role member in the database, and checks that only the
            // administrator's request removes the membership.
            using var b = Manager();
            string user = ExamSite.Unique("rr");
            var page = b.Get("/ServiceDesk/Admin/UserEditUser.aspx");
            b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "username")] = user, [Browser.Name(page, "password")] = "123456", [Browser.Name(page, "add")] = "添加" });
            // No page adds a membership: the user is made a teacher in the stand-in's Portal database.
            using var con = new SqliteConnection("Data Source=" + TestEnv.PortalDb);
            con.Open();
            // The insert and last_insert_rowid run in one command, so ExecuteScalar returns the
            // new membership's row id that UserRemoveRole.aspx takes as id.
            using var cmd = new SqliteCommand("insert into users_usersinroles (uid, rolename) values (@uid, 'teachers'); select last_insert_rowid()", con);
            // The user's uid is the ticked box's value in its search row.
            cmd.Parameters.AddWithValue("@uid", int.Parse(RowId(Find(b, user), user)));
            string id = Convert.ToString(cmd.ExecuteScalar());

            using var u = new Browser();
            ExamSite.NewSignIn(u, user, "123456");
            // As a member of teachers the user reaches the ServiceDesk admin home.
            Assert.AreEqual("/ServiceDesk/Admin/Default.aspx", u.Get("/ServiceDesk/Admin/Default.aspx").Url.AbsolutePath);
            // The member's own remove request ends on the logon page, and the next check shows it
            // can still reach the admin home.
            Assert.AreEqual(ExamSite.NewLogon, u.Get("/ServiceDesk/Admin/UserRemoveRole.aspx?id=" + id).Url.AbsolutePath, "only an administrator removes");
            Assert.AreEqual("/ServiceDesk/Admin/Default.aspx", u.Get("/ServiceDesk/Admin/Default.aspx").Url.AbsolutePath);
            // The administrator's remove request takes the membership away, after which the member
            // is sent to deny.aspx.
            b.Get("/ServiceDesk/Admin/UserRemoveRole.aspx?id=" + id);
            Assert.AreEqual("/ServiceDesk/deny.aspx", u.Get("/ServiceDesk/Admin/Default.aspx").Url.AbsolutePath);
        }

        [TestMethod]
        public void PasswordResetByCodeThenLogout()
        {
            // The reset address for uid 4; each request appends its code.
            const string reset = "/Worklog/chagepwd.aspx?uid=4&code=";
            using (var t = new Browser())
            {
                // Eight failed submits for uid 3 with code 1111 bring up the repeated-failure
                // message.
                var page = t.Get("/Worklog/chagepwd.aspx?uid=3&code=1111");
                for (int i = 0; i < 8; i++) page = t.PostBack(page, new Dictionary<string, string> { ["pwd"] = "123456", ["btn_submit"] = "修改" });
                StringAssert.Contains(page.Html, "你多次修改失败");
            }
            // A fresh browser, and so a fresh session, gets the same message on its first try.
            using (var t = new Browser())
                StringAssert.Contains(t.PostBack(t.Get("/Worklog/chagepwd.aspx?uid=3&code=1111"), new Dictionary<string, string> { ["pwd"] = "123456", ["btn_submit"] = "修改" }).Html,
                    "你多次修改失败", "a new session does not start the count again");
            using var b = new Browser();
            // Code 1111 for uid 4 is reported as expired, while code 2468 succeeds.
            var p = b.PostBack(b.Get(reset + "1111"), new Dictionary<string, string> { ["pwd"] = "123456", ["btn_submit"] = "修改" });
            StringAssert.Contains(p.Html, "修改失败，验证码已经过期");
            p = b.PostBack(b.Get(reset + "2468"), new Dictionary<string, string> { ["pwd"] = "123456", ["btn_submit"] = "修改" });
            StringAssert.Contains(p.Html, "修改成功");
            // login.aspx, resolved against the answer's URL, gives the logon path, so the reset
            // page sits in the logon page's folder.
            Assert.AreEqual(ExamSite.NewLogon, new Uri(p.Url, "login.aspx").AbsolutePath);
            // Posting the same code again fails.
            p = b.PostBack(b.Get(reset + "2468"), new Dictionary<string, string> { ["pwd"] = "123456", ["btn_submit"] = "修改" });
            StringAssert.Contains(p.Html, "修改失败", "a code serves once");

            // student2 signs in with 123456 and lands on the exam home.
            Assert.AreEqual("/Exam/Exam/default.aspx", ExamSite.NewSignIn(b, "student2", "123456").Url.AbsolutePath);
            // After logout, the ServiceDesk user list sends the browser back to the logon page.
            StringAssert.Contains(b.Get("/Book/Logout.aspx").Text, "您已退出");
            Assert.AreEqual(ExamSite.NewLogon, b.Get("/ServiceDesk/Admin/UserLists.aspx").Url.AbsolutePath);
        }
    }
}
