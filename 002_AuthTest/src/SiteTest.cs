/*
 * Checks that an anonymous request for the exam site's start page ends on the staff logon page.
 */
namespace AuthTest
{
    [TestClass]
    public class SiteTest
    {
        [TestMethod]
        public void StartPageSendsTheBrowserToTheLogin()
        {
            using var b = new Browser();
            var page = b.Get("/Exam/Default.aspx");
            Assert.AreEqual("/Exam/Modules/Sys/admin_Logon.aspx", page.Url.AbsolutePath);
        }
    }
}
