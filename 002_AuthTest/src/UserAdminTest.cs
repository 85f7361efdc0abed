using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The user administration (admin/admin, ServiceDesk/Admin, Dotnet/Admin), signed in as the administrator.</summary>
    [TestClass]
    public class UserAdminTest
    {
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

        [TestMethod]
        public void DepartmentsAddReorderDelete()
        {
            using var b = Manager();
            string name = ExamSite.Unique("部门");
            var page = b.Get("/admin/admin/UserDept.aspx");
            page = b.PostBack(page, new Dictionary<string, string> { [Browser.Name(page, "txt_catname")] = name, [Browser.Name(page, "txt_orderid")] = "7", [Browser.Name(page, "btn_save")] = "添加" });
            page = b.Get("/admin/admin/UserDept.aspx");
            string row = ExamSite.Row(page, name), id = RowId(page, name);
            StringAssert.Contains(row, "value=\"7\"");

            var order = Regex.Match(row, @"name=""([^""]*txt_orderid)""").Groups[1].Value;
            b.PostBack(page, new Dictionary<string, string> { [order] = "3" }, Link(page, "lb_update_order"));
            page = b.Get("/admin/admin/UserDept.aspx");
            StringAssert.Contains(ExamSite.Row(page, name), "value=\"3\"");

            b.PostBack(page, new Dictionary<string, string> { ["hf_ids"] = id + ",x", [Browser.Name(page, "btn_del")] = "删除" });
            Assert.IsFalse(b.Get("/admin/admin/UserDept.aspx").Html.Contains(name));
        }
    }
}
