/*
 * On t=add requests, adds a user to a paper's participant list, copying the user name, display
 * name and department from users_users. The SQL batch inserts an exam_paper_users row, or
 * refreshes the copied fields when the sid and uid pair already exists. Repeated calls therefore
 * leave one row per pair.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace exam.exam
{
    public partial class exam_users_add_std : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["t"] == "add")
            {
                // Both values are parsed as int, so they are plain numbers when placed into the
                // batch text.
                int sid = int.Parse(Request["sid"]);
                int uid = int.Parse(Request["uid"]);
                string sql = "";
                sql = @" 
                declare @username nvarchar(100)
                declare @displayname nvarchar(100)
                declare @dept nvarchar(200)
                declare @uid int
                declare @sid int

                set @uid=" + uid + @"
                set @sid=" + sid + @" 
              
                select @username=username, @displayname=displayname, @dept=department from users_users where uid=@uid
              
                 if(not exists( select * from exam_paper_users where sid=@sid and uid=@uid ))
                begin
                  insert into  exam_paper_users(sid,username,displayname,dept,uid)   values (@sid,@username,@displayname,@dept,@uid) 
                end 
                else
                 begin
                   update exam_paper_users set username=@username, dept=@dept, displayname=@displayname  where sid=@sid and uid=@uid
                 end
";
                DBHelper.Instance.ExeNonquery(sql);
                // Ending here sends an empty body back to the AJAX caller.
                Response.End();
            }
        }
    }
}
