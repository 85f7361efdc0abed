using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using DAL;

namespace Web
{
    /// <summary>The hospital screens' sign-in, where HisControl.HisLogin.ChkSession sends a visitor without a session: the
    /// account and password are checked against the accounts, the session gets the keys the screens read, and the
    /// exam request list opens.</summary>
    public class Login : Page
    {
        protected TextBox txtAccount;
        protected TextBox txtPassword;
        protected Button btnLogin;
        protected Label lblMsg;

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            DataTable dt = CBase.myDataTable("select a.AccountID, a.HospitalID, h.HospitalName, a.WorkerID, w.Name WorkerName, a.DeptID, d.DeptName"
                + " from G_B_Account a inner join G_B_hospital h on h.HospitalID = a.HospitalID"
                + " inner join G_B_Worker w on w.WorkerID = a.WorkerID and w.HospitalID = a.HospitalID"
                + " inner join G_B_Dept d on d.DeptID = a.DeptID and d.HospitalID = a.HospitalID"
                + " where a.AccountID = @p0 and a.Password = @p1", txtAccount.Text.Trim(), txtPassword.Text);
            if (dt.Rows.Count == 0)
            {
                lblMsg.Text = "账号或密码错误！";
                return;
            }
            DataRow r = dt.Rows[0];
            foreach (var key in new[] { "AccountID", "HospitalID", "HospitalName", "WorkerID", "WorkerName", "DeptID", "DeptName" })
                Session[key] = r[key].ToString();
            Session["BelongToDeptID"] = r["DeptID"].ToString();
            Response.Redirect("~/Web/Exam/Exam_Apply_Manage.aspx");
        }
    }
}
