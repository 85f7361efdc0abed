/*
 * Pulls departments and users through QywxParam into the qywx_dept and qywx_users tables, merges
 * those users into users_users, and then rebuilds users_dept from the distinct department values.
 * Do runs the four steps in a fixed order, and that order matters. WxUserIntoSys joins qywx_users
 * to qywx_dept to build each user's department path, and WxDeptIntoSys reads the department column
 * that WxUserIntoSys has just written. Do runs on page load when the query string has from=exe, or
 * when the button is clicked. GetDeptname builds its result in the public name field, so that
 * field must be cleared before each lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Car.admin
{

    public class UserTb : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Button tb_user;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only from=exe starts the sync on load; any other request just renders the page.
            if (Request.QueryString["from"] == "exe")
            {
                Do();
            }
        }

        protected void tb_user_Click(object sender, EventArgs e)
        {

            Do();
            // Reached only when Do returns normally; the row loops close their connection and
            // rethrow rather than swallow database errors.
            Helper.Result(this, "操作成功");
        }
        public void Do()
        {
            ExeDept();
            ExeUser();
            WxUserIntoSys();//同步用户到users_users
            WxDeptIntoSys();//同步部门到users_dept
        }
        #region 同步部门
        public void WxDeptIntoSys()
        {
            // Empties users_dept and refills it in one batch with one row per distinct department
            // value now in users_users, so a department no user still holds drops out.
            string strDept = " truncate table users_dept insert into users_dept (catname) " +
                " select distinct department from users_users" 
                ;

            DBHelper.Instance.ExeDataSet(strDept);
        }

        #endregion
        #region 同步用户部分
        public void WxUserIntoSys()
        {
            // Loaded once and passed to every GetDeptname call, so walking up the parent chain
            // filters in memory rather than querying per user.
            string str = " select deptid, deptname, parentid from qywx_dept ";//企业微信的部门

            DataSet ds = DBHelper.Instance.ExeDataSet(str);

            // The inner join drops any user whose deptid has no row in qywx_dept, so such users
            // are neither inserted nor updated.
            string sql = @" select  qywx_users.deptid, qywx_users.id, username,displayname,title,mobile,email,tel,deptname from qywx_users
inner join qywx_dept on qywx_users.deptid=qywx_dept.deptid  
 ";

            DataSet dsUser = DBHelper.Instance.ExeDataSet(sql);

            // One open connection and one command serve the whole loop, which is why the
            // parameters are cleared before each row.
            SqlConnection cn = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            foreach (DataRow item in dsUser.Tables[0].Rows)
            {
                string deptid = item["deptid"].ToString();
                // Needed because GetDeptname prepends to this field; without the reset, each
                // user's path would carry the previous user's departments.
                this.name = "";
                string deptname = GetDeptname(deptid, ds);
                // Example: dept 3 with parent 2, whose parent is 1, and 1's parent not in the
                // table gives "Root-Sales-East-", trimmed here to "Root-Sales-East". An unknown
                // deptid gives "" and is left as is.
                if (deptname.EndsWith("-"))
                {
                    deptname = deptname.Substring(0, deptname.Length - 1);
                }//去掉-
                //更新
                sql = " if(not exists (select  * from users_users where username=@username) ) " +
                    " begin insert into users_users (username,displayname,title,Department,tel,email,avtor) values (@username,@displayname,@title,@department,@tel,@email,'images/avtor.jpg') end ";
                sql += " else ";
                sql += " begin update users_users set displayname=@displayname,tel=@tel,title=@title, department=@department, email=@email where username=@username  end";
                cmd.CommandText =sql ;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@username", item["username"].ToString());
                // Question marks are removed from the display name before it is saved.
                cmd.Parameters.AddWithValue("@displayname", item["displayname"].ToString().Replace("?", ""));
                cmd.Parameters.AddWithValue("@title", item["title"].ToString());
                cmd.Parameters.AddWithValue("@department", deptname);
                // users_users.tel is filled from the mobile column, not from the tel column of
                // qywx_users.
                cmd.Parameters.AddWithValue("@tel", item["mobile"].ToString());
                cmd.Parameters.AddWithValue("@email", item["email"].ToString());
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    // The shared connection is closed before the error is rethrown. Rows written
                    // before the failing one stay written.
                    cn.Close();
                    throw;
                }
            }
            cn.Close();
        }
        #endregion
        #region 组织同步
        /// <summary>
        /// isapp is passed straight to QywxParam.GetQywxDept; the two branches differ only in that
        /// argument.
        /// </summary>
        public void ExeDept(bool isapp = true)
        {
            QywxDept[] depts = null;
            if (isapp)
            {
                depts = QywxParam.GetQywxDept(true);
            }
            else
            {
                depts = QywxParam.GetQywxDept(false);
            }
            // A null result returns before the truncate, so a failed fetch leaves the previous
            // qywx_dept contents in place.
            if (depts == null)
            {
                return;
            }
            else
            {
                // The table is emptied first. If the array is empty, the batch is skipped and the
                // table stays empty.
                DBHelper.Instance.ExeNonquery("truncate table qywx_dept");
                StringBuilder sb = new StringBuilder();
                string str = "";
                foreach (QywxDept d in depts)
                {
                    str = "";
                    // Each department adds one insert to a single batch. The name is quoted with
                    // its single quotes doubled, and id, parentid and order are written as plain
                    // numbers.
                    str = "insert into qywx_dept(deptid,deptname,parentid,orderid) " +
                        "values (" + d.id.ToString() + ",'" + (d.name + "").Replace("'", "''") + "'," +
                        d.parentid.ToString() + "," + d.order.ToString() + "); ";
                    sb.Append(str);
                }
                if (sb.ToString() != "")
                {
                    DBHelper.Instance.ExeNonquery(sb.ToString());
                }
            }
        }
        #endregion
        #region 用户同步
        /// <summary>
        /// Works like ExeDept, but inserts one parameterized row per user over a shared connection.
        /// </summary>
        public void ExeUser(bool isapp = true)
        {
            List<QywxUserdetail> users = null;
            if (isapp)
            {
                users = QywxParam.GetQywxUser(isapp);
            }
            else
            {
                users = QywxParam.GetQywxUser(false);
            }
            if (users == null)
            {
                return;
            }
            else
            {
                // As in ExeDept, a null list returns before this point and keeps the old rows.
                DBHelper.Instance.ExeNonquery("truncate table qywx_users");
                
                string sql = "";
                SqlConnection cn = new SqlConnection(Helper.GetCon());
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cn.Open();
                foreach (QywxUserdetail u in users)
                {
                    // The table was just truncated, so this guard only matters when the list holds
                    // the same userid twice; only the first occurrence is kept.
                    sql = " if(not exists (select  * from qywx_users where username=@username) ) " +
                        " begin insert into qywx_users (username,displayname,title,deptid,mobile,email,tel) values (@username,@displayname,@title,@deptid,@mobile,@email,@tel) end ;";
                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@username", u.userid + "");
                    cmd.Parameters.AddWithValue("@displayname", u.name + "");
                    cmd.Parameters.AddWithValue("@title", u.position + "");
                    // Only the first entry of department becomes deptid, so a user listed in
                    // several departments is stored under one of them.
                    cmd.Parameters.AddWithValue("@deptid", u.department[0].ToString());
                    cmd.Parameters.AddWithValue("@mobile", u.mobile + "");
                    cmd.Parameters.AddWithValue("@email", u.email + "");
                    cmd.Parameters.AddWithValue("@tel", u.telephone + "");

                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        cn.Close();
                        throw;
                    }

                  
                }
                cn.Close();
            }
        }

        #endregion

        /// <summary>
        /// Accumulator for GetDeptname, shared by every call on this page instance.
        /// </summary>
        public string name = "";
        /// <summary>
        /// Walks from deptid up through parentid links, prepending each department name plus "-",
        /// until a deptid has no row in dsDept. It returns the field itself, so the result includes
        /// whatever the field held before the call.
        /// </summary>
        public string GetDeptname(string deptid, DataSet dsDept)
        {
            DataView dv = new DataView(dsDept.Tables[0]);
            dv.RowFilter = "deptid=" + deptid;
            if (dv.Count > 0)
            {
                this.name = dv[0]["deptname"].ToString() + "-" + this.name;
                deptid = dv[0]["parentid"].ToString();
                GetDeptname(deptid, dsDept);
            }

            return this.name;
        }
    }
}
