/*
 * Lets a logged-in user set or remove the department code linked to an exam class and LIS flag,
 * and replies in plain text. It reads ExamClass, ExamLisFlag and DeptCode from the posted form and
 * takes the hospital from the login session, so it only ever changes that hospital's settings.
 * ActMothed picks the action: "Update" saves the department code and "Delete" removes the mapping.
 * Each action writes a success or failure message, or the exception text if the BLL call throws.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;


namespace Exam
{
    /// <summary>
    /// Exam_Lis_DeptCodeSetting 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Exam_Lis_DeptCodeSetting : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string strExamClass = string.Empty;
            string strExamLisFlag = string.Empty;
            string strDeptCode = string.Empty;
            string strHospital = string.Empty;
            string strActMothed = string.Empty;
            strExamClass = context.Request.Form["ExamClass"].ToString();
            strExamLisFlag = context.Request.Form["ExamLisFlag"].ToString();
            strDeptCode = context.Request.Form["DeptCode"].ToString();
            //只改登录会话所在医院的设置
            strHospital = HisControl.HisLogin.SessionHospitalID();
            // A null hospital ID means the session has expired, so the handler answers with a
            // re-login message and returns before reading ActMothed or calling any BLL method.
            if (strHospital == null)
            {
                context.Response.Write("你长时间没有登录，请重新登录！");
                return;
            }
            strActMothed = context.Request.Form["ActMothed"].ToString();
            // Only the exact values "Update" and "Delete" do anything; any other ActMothed value
            // gets an empty response.
            if (context.Request.Form["ActMothed"] != null && context.Request.Form["ActMothed"].ToString() == "Update")
            {
                try
                {
                    if (BLL.Exam.Exam_Report_Templet.Update_Exam_Lis_Class_DeptCode(strHospital, strExamClass, strExamLisFlag, strDeptCode))
                    {
                        context.Response.Write("设置成功！");
                    }
                    else
                    {
                        context.Response.Write("设置失败！");
                    }
                }
                catch (Exception ex)
                {
                    context.Response.Write(ex.Message);
                }
            }

            // This is a second independent if rather than else-if, but ActMothed cannot equal both
            // values, so at most one branch runs per request.
            if (context.Request.Form["ActMothed"] != null && context.Request.Form["ActMothed"].ToString() == "Delete")
            {
                try
                {
                    // The delete is keyed on hospital, exam class and LIS flag only; a posted
                    // DeptCode is read but not used here.
                    if (BLL.Exam.Exam_Report_Templet.Delete_Exam_Lis_Class_DeptCode(strHospital, strExamClass, strExamLisFlag))
                    {
                        context.Response.Write("删除成功！");
                    }
                    else
                    {
                        context.Response.Write("删除失败！");
                    }
                }
                catch (Exception ex)
                {
                    context.Response.Write(ex.Message);
                }
            }
        }
        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
