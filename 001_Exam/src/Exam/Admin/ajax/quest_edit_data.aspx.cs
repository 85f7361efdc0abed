/*
 * Returns one question as JSON for the editor. One two-statement batch reads the question row from
 * paper_subjects and its options from paper_options. The fields are copied into a Timu and a Tiopt
 * list of alpha/item pairs is attached. The serialized object is written to the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace exam.admin.ajax
{
    public class quest_edit_data : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // int.Parse throws on a missing or non-numeric id, so only an integer reaches the SQL
            // text below.
            int id = int.Parse(Request["id"]);

            string sql1 = @" select  id, subject, types, typesname,col, points, coursename,analyse, answer, source from paper_subjects where id=" + id + @"; ";

            sql1 += " select * from paper_options where subjectid=" + id;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql1);

            string json = "";
            // Created before the loop, so an id with no row still serializes this Timu with none
            // of its fields set here.
            Timu t = new Timu();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                t.id = dr["id"].ToString();
                t.subject = dr["subject"].ToString();
                t.types = dr["types"].ToString();
                t.typesname = dr["typesname"].ToString();
                t.points = dr["points"].ToString();
                t.analyse = dr["analyse"].ToString();
                t.source = dr["source"].ToString();
                t.coursename = dr["coursename"].ToString();
                t.answer = dr["answer"].ToString();
                t.col = dr["col"].ToString();
                t.options = null;

                List<Tiopt> list = new List<Tiopt>();

                // The options come from the second result set, in whatever order the query returns
                // them; the SQL has no ORDER BY.
                foreach (DataRowView drv in ds.Tables[1].DefaultView)
                {
                    Tiopt to = new Tiopt();
                    to.alpha = drv["alpha"].ToString();
                    to.options = drv["item"].ToString();

                    list.Add(to);
                }
                t.options = list;

            }
            json = Newtonsoft.Json.JsonConvert.SerializeObject(t);

            Response.Write(json);



        }
    }





}
