/*
 * Saves one question form: it reads every Fields value from the request, inserts or updates the
 * row, replaces its category links, then rewrites the user's cache file, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace exam.tech.ajax
{
    /// <summary>
    /// Where Ques_New's form posts: stores the question in math_question_lists (new when id is 0) and its categories
    /// in math_question_cat, and keeps the choices for the user's next question in ~/temp/my_cache_&lt;uid&gt;.txt,
    /// which Ques_New reads. Answers the question's id; -1 when nobody is signed in.
    /// </summary>
    public partial class ques_save : System.Web.UI.Page
    {
        /// <summary>
        /// Each name is at once a request key, a column of math_question_lists and a parameter
        /// name; the first ten, typesname to tags, are the cached ones.
        /// </summary>
        static readonly string[] Fields = { "typesname", "col", "score", "year", "source", "hard", "province", "grade", "papername", "tags",
            "videoname", "videopath", "question", "opta", "optb", "optc", "optd", "opte", "optf", "answer", "analyse", "guid" };

        protected void Page_Load(object sender, EventArgs e)
        {
            int uid = UserHelper.GetUserId;
            if (uid <= 0)
            {
                Response.Write("-1");
                return;
            }
            Dictionary<string, string> v = Fields.ToDictionary(f => f, f => Request[f] ?? "");
            if (v["score"] == "") v["score"] = "0";
            if (v["guid"] == "") v["guid"] = Guid.NewGuid().ToString();
            int id = int.Parse(Request["id"] ?? "0");
            List<SqlParameter> ps = Fields.Select(f => new SqlParameter("@" + f, v[f])).ToList();
            ps.Add(new SqlParameter("@id", id));
            // Both branches end in a select, so ExeScalar gives the new identity on insert and the
            // same id back on update.
            string sql = id == 0
                ? "insert into math_question_lists (" + string.Join(",", Fields) + ") values (" + string.Join(",", Fields.Select(f => "@" + f)) + "); select SCOPE_IDENTITY()"
                : "update math_question_lists set " + string.Join(",", Fields.Select(f => f + "=@" + f)) + " where id=@id; select @id";
            id = int.Parse(DBHelper.Instance.ExeScalar(sql, ps.ToArray()));

            List<SqlParameter> cps = new List<SqlParameter> { new SqlParameter("@mathid", id) };
            string cats = "delete from math_question_cat where mathid=@mathid;";
            // An empty catids clears every category, and parts that are not integers are skipped;
            // for "3,x,7" the batch deletes, then inserts @cat1=3 and @cat2=7, since cps already
            // holds @mathid.
            foreach (string c in (Request["catids"] ?? "").Split(','))
            {
                int catid;
                if (!int.TryParse(c, out catid)) continue;
                cats += " insert into math_question_cat (mathid,catid) values (@mathid,@cat" + cps.Count + ");";
                cps.Add(new SqlParameter("@cat" + cps.Count, catid));
            }
            DBHelper.Instance.ExeNonquery(cats, cps.ToArray());

            Directory.CreateDirectory(Server.MapPath("~/temp"));
            // One line per cached field, in Fields order, overwriting the previous file.
            File.WriteAllLines(Server.MapPath("~/temp/my_cache_" + uid + ".txt"), Fields.Take(10).Select(f => v[f]).ToArray());
            Response.Write(id);
        }
    }
}
