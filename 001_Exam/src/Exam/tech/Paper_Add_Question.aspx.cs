/*
 * Handles a paper's question list. Requests with t=del, t=points or t=order change exam_paper_tid
 * rows and end the response at once; any other request just records activeid for the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace exam.tech
{
    public class Paper_Add_Question : System.Web.UI.Page
    {
        protected Repeater rpt;
        protected SqlDataSource SqlDataSource1;

        public string activeid = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "del")
            {
            

                DBHelper.Instance.ExeNonquery(" delete from exam_paper_tid where id=@id", new SqlParameter[] { new SqlParameter("@id", Request["autoid"]) });
                // Ending here stops the rest of the page, so nothing of the page is rendered after
                // the change.
                Response.End();
            }

            if (Request["t"] == "points")
            {

               
                // text must parse as an int, or the request fails before the update runs.
                DBHelper.Instance.ExeNonquery(" update exam_paper_tid set points="+int.Parse(Request["text"])+"   where id=@id", new SqlParameter[] { new SqlParameter("@id", Request["autoid"]) });
                Response.End();
            }
            if (Request["t"] == "order")
            {
                //保存排序

                string ids = Request["uids"];
                // uids lists exam_paper_tid ids in their new order. Each non-empty id gets the
                // next index starting at 0, so "7,3,,9" sets 7 to 0, 3 to 1 and 9 to 2.
                string[] arrids =ids.Split(',');
                int i = 0;
                string sql = "";
                foreach (string id in arrids)
                {
                    if (id != "")
                    {
                        sql += " update exam_paper_tid set orderid=" + i + " where id=" + int.Parse(id) + " ;  ";
                        ++i;
                    }
                }
                // All the updates go to the database in one batch.
                DBHelper.Instance.ExeNonquery(sql);
                Response.End();
            }
            activeid = Request.QueryString["activeid"];

            
        }
        protected void InsertButton_Click(object sender, EventArgs e)
        {
           
        }
    }
}
