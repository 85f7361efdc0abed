/*
 * Checks the login session and turns off caching, then sets the public strHospitalID from the
 * query string, or from the session when the query has no HospitalID.
 */
using System;
using System.Web.UI.WebControls;
using AjaxPro;

namespace Exam
{
    /// <summary>
    /// 检查申请页面
    /// </summary>
    public class Exam_Apply_Index : System.Web.UI.Page
    {
        public string strHospitalID = "";       //医院ID
        /// <summary>
        /// 检查申请页面初始化加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            //判断URL是否已传入医院ID
            if (Request.QueryString["HospitalID"] != null)
            {
                // A HospitalID key in the query string wins even when its value is empty. When
                // neither the query nor the session has one, the session read throws.
                strHospitalID = Request.QueryString["HospitalID"].ToString();
            }
            else
            {
                strHospitalID = Session["HospitalID"].ToString();
            }
        }

    }
}
