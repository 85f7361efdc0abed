/*
 * Third-party billing page that mainly redirects: after the session check and the no-cache
 * headers, an Interface query value of EXAM in any letter case goes to the exam request management
 * page and LAB goes to the lab one. Any other value, or none, renders this page itself.
 * GetHisAccount only forwards to the business layer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.Exam
{
    /// <summary>
    /// 三方计费
    /// </summary>
    public partial class ExamLab_ThreeParty_Bill : System.Web.UI.Page
    {
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //session判断
            HisControl.HisLogin.ChkSession("");
            //页面缓存
            HisControl.HisLogin.SetHeaderNoCache();
            //跳转到检索界面
            if (Request.QueryString["Interface"] != null)
            {
                string interface1 = Request.QueryString["Interface"].Trim();
                if (interface1.ToUpper() == "EXAM")
                {
                    Response.Redirect("Exam_Apply_Manage.aspx");
                    return;
                }

                if (interface1.ToUpper() == "LAB")
                {
                    // Response.Redirect with a single argument ends the response, so no return is
                    // needed after it.
                    Response.Redirect("../LAB/LAB_Apply_Manage.aspx");
                }
            }
        }

        /// <summary>
        /// 就诊会诊获得对应医院就诊编号
        /// </summary>
        /// <param name="strIntAccount"></param>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        private string GetHisAccount(string strIntAccount, string strHospitalID)
        {
            return BLL.Exam.Exam_base.GetHisAccount(strIntAccount, strHospitalID);
        }

    }
}
