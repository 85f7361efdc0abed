/*
 * Server side of the execution-department settings page: on load it checks the login, turns off
 * caching and sets the title bar. If HospitalID, WorkerID or DeptID is missing from the session,
 * it shows a re-login alert and stops; otherwise it stores the session hospital ID in a hidden
 * field for the client.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Exam
{
    public partial class Exam_Lis_Class_PerFormDept_Index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //session判断
            HisControl.HisLogin.ChkSession("");
            //页面缓存
            HisControl.HisLogin.SetHeaderNoCache();

            string strHospitalID = string.Empty;
           
            this.TitleTool1.Add("执行科室设置", "");

            //判断是否有权限参数
            if (Session["HospitalID"] == null || Session["WorkerID"] == null || Session["DeptID"] == null)
            {
                Response.Write("<script>alert('你长时间没有登录，请重新登录！');</script>");
                return;
            }
            strHospitalID = Session["HospitalID"].ToString();
            this.Hid_Hospitalid.Value = strHospitalID;
        }
    }
}
