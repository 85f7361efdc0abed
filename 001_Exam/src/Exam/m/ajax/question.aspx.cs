/*
 * Returns the questions of one exam paper as JSON. Each exam_paper_tid row joined to
 * math_question_lists becomes a Timu with id, typesname, subject and points; choice-type questions
 * also get a list of lettered Tiopt options. The paper's isdaluan value chooses the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Newtonsoft.Json;


namespace exam.m.ajax
{
    public class question : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // activeid must parse as an int, so a missing or non-numeric value throws before any
            // query runs; only the parsed number reaches the SQL text.
            int activeid = int.Parse(Request["activeid"]);
            string isdaluan = DBHelper.Instance.ExeScalar("SELECT   isdaluan   FROM  exam_paper where id=" + activeid.ToString()) + "";
            string sql = "";
            // With isdaluan "1", questions are grouped by typesname and ordered randomly within
            // each group by NEWID(), giving a new order on each request. Any other value uses the
            // stored orderid.
            if (isdaluan == "1")
            {
                sql = @" select 
exam_paper_tid.tid as id,
typesname,
math_question_lists.question as subject,
math_question_lists.score as points,
opta,optb,optc,optd,opte,optf 
 from exam_paper_tid
inner join math_question_lists 
on exam_paper_tid.tid=math_question_lists.id 
where exam_paper_tid.sid=" + activeid.ToString() + " order by typesname asc, NEWID()  ";
            }
            else
            {
                sql = @" 
 select 
exam_paper_tid.tid as id,
typesname,
math_question_lists.question as subject,
math_question_lists.score as points,
opta,optb,optc,optd,opte,optf 
 from exam_paper_tid
inner join math_question_lists 
on exam_paper_tid.tid=math_question_lists.id 
where exam_paper_tid.sid=" + activeid.ToString() + " order by  exam_paper_tid.orderid asc  ";
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            List<Timu> questions = new List<Timu>();
            string[] cols = new string[] { "opta", "optb", "optc", "optd", "opte", "optf" };
            string[] alphas = new string[] { "A", "B", "C", "D", "E", "F" };
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                string typesname = item["typesname"].ToString();
                Timu timu = new Timu();
                timu.id = item["id"].ToString();
                // Newlines become <br>, and each 【BlankArea】 marker becomes an underscore blank
                // for HTML display.
                timu.subject = item["subject"].ToString().Replace("\n", "<br>").Replace("【BlankArea】", "________");
                timu.typesname = typesname;
                timu.points = item["points"].ToString();
                // Questions of the other types keep options as null in the JSON rather than an
                // empty list.
                timu.options = null;
                List<Tiopt> options = new List<Tiopt>();
                // Only the single-choice, multiple-choice and true/false type names get options.
                if (typesname == "单选题" || typesname == "多选题" || typesname == "判断题")
                {
                    for (int i = 0; i < cols.Length; i++)
                    {
                        // Empty columns are skipped, but each letter stays tied to its column:
                        // with opta and optc filled and optb empty, the output has A and C, not A
                        // and B.
                        if (item[cols[i]].ToString() != "")
                        {
                            Tiopt opt = new Tiopt();
                            opt.alpha = alphas[i];
                            opt.options = item[cols[i]].ToString().Replace("\n", "<br>");
                            options.Add(opt);
                        }
                    }
                    timu.options = options;
                }
                questions.Add(timu);
            }
            string json = JsonConvert.SerializeObject(questions);
            Response.Write(json);
        }
    }

    public class Que
    {
        public string qid;
        public string qanswer;
    }

}
