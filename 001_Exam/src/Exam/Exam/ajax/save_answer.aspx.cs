using System;
using System.Data.SqlClient;
using System.Security;
using System.Text;

namespace exam.Exam.ajax
{
    /// <summary>
    /// Hands in an attempt that Paper.aspx or m/paper.aspx made: the posted answers (q&lt;question id&gt; = the chosen
    /// letters or the typed text) go into exam_answer.answer as the XML that ScoreHelper reads, then the objective score
    /// into score1. An attempt is handed in once, by its own user. Writes the attempt's id, or 0.
    /// </summary>
    public partial class save_answer : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            long id = long.Parse(Request.Form["id"]);
            StringBuilder xml = new StringBuilder("<questions>");
            foreach (string key in Request.Form.AllKeys)
            {
                int qid;
                if (key != null && key.StartsWith("q") && int.TryParse(key.Substring(1), out qid))
                    xml.Append("<question><qid>" + qid + "</qid><qanswer>" + SecurityElement.Escape(string.Concat(Request.Form.GetValues(key))) + "</qanswer></question>");
            }
            xml.Append("</questions>");
            int n = DBHelper.Instance.ExeNonquery("update exam_answer set answer=@answer, enddate=getdate() where id=@id and uid=@uid and answer is null", new SqlParameter[] {
                new SqlParameter("@answer", xml.ToString()), new SqlParameter("@id", id), new SqlParameter("@uid", UserHelper.GetUserId) });
            if (n > 0)
                DBHelper.Instance.ExeNonquery("update exam_answer set score1=@score1 where id=@id", new SqlParameter[] {
                    new SqlParameter("@score1", (double)ScoreHelper.SetScore(id)), new SqlParameter("@id", id) });
            Response.Write(n > 0 ? id : 0);
        }
    }
}
