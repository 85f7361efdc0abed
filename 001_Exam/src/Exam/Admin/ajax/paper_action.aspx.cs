/*
 * AJAX endpoint for teachers that acts on activities according to the t parameter. "fz" copies an
 * activity with its subjects and options under a new id. "del" deletes an activity with its
 * subjects and options. "del_user" removes one user's exam_paper_users entry. Non-teachers get
 * "-1" and nothing runs. The actions are separate if blocks, so an unknown t writes nothing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace exam.admin.ajax
{
    public class paper_action : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!R.IsTeacher)
            {
                Response.Write("-1");
                return;
            }
            string t = Request["t"];

            if (t == "fz")
            {

                string activeid = Request["activeid"];
                int uid = UserHelper.GetUserId;
                string username = UserHelper.GetUserName;

                // The copy belongs to the current user, is stamped with GETDATE() and has
                // ispublish set to 1 whatever the source had. SCOPE_IDENTITY() in the same batch
                // returns the new row's id.
                string sql = "insert into survery_defineactive (title,adddate,uid,username,begintime,endtime,during,ispublish,times) select title, GETDATE(),@uid,@username, begintime,endtime,during, 1 ,times from survery_defineactive where id=@id ; select  SCOPE_IDENTITY() ";
                string activeid_new;
                using (SqlConnection con = new SqlConnection(Helper.GetCon()))
                {
                    SqlCommand cmd = new SqlCommand(sql, con);
                    cmd.Parameters.AddWithValue("@uid", uid);
                    cmd.Parameters.AddWithValue("@username", username ?? "");
                    cmd.Parameters.AddWithValue("@id", activeid);
                    con.Open();
                    // Concatenating with "" turns the scalar into text; a null or DBNull result,
                    // when no source row exists, becomes an empty string.
                    activeid_new = cmd.ExecuteScalar() + "";
                }

                // Subject and option rows keep their own ids and only get the new activeid, so the
                // copy is told apart from the source by activeid alone.
                sql = "insert into survery_subjects ( id, subject,types,activeid,typesname,col,IsSingleRow,points, answer)  select  id, subject,types," + activeid_new + ",typesname,col,IsSingleRow,points, answer from survery_subjects where activeid=@id";
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@id", activeid) });

                sql = " insert into survery_options (id,item,activeid,alpha)  select id, item," + activeid_new + ",alpha from survery_options where activeid=@id";
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@id", activeid) });


            }


            if (t == "del")
            {
                // One batch deletes the activity row, then its subjects and options, all by the
                // same id.
                string sql = @"  delete from survery_defineactive  where id=@id ; delete from survery_subjects where activeid=@id; delete from survery_options where activeid=@id ";
                string activeid = Request["activeid"];
                SqlParameter[] parameters = new SqlParameter[]{
                  new SqlParameter("@id",activeid)
              };
                DBHelper.Instance.ExeNonquery(sql, parameters);
            }

            if (t == "del_user")
            {
                // Both uid and sid must match, so only one user's link to one paper is removed.
                string sql = "delete from exam_paper_users where uid=@uid and sid=@sid";
                string uid = Request["uid"];
                string sid = Request["sid"];

                SqlParameter[] parameters = new SqlParameter[]{
                  new SqlParameter("@sid",sid),
                  new SqlParameter("@uid",uid)
              };
                DBHelper.Instance.ExeNonquery(sql, parameters);
            }










        }
    }
}
