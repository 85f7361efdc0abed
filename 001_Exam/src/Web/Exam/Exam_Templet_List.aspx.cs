/*
 * Lists exam templates for the logged-in hospital and lets a row command delete one. On first load
 * the Type query value goes into hidType. When it is "2", the template name, class, subclass and
 * performing department from the query string filter the list. AjaxPro methods give client script
 * a template's items, bill items, summed cost and the subclasses of a class, each scoped to the
 * session hospital.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;

namespace Web.Exam
{
    public partial class Exam_Templet_List : System.Web.UI.Page
    {
        /// <summary>
        /// Page fields are rebuilt on every request from the session and the query string.
        /// </summary>
        string sesHID = "";
        string PatientID = "";
        string AdmissionID = "";
        string TempletName = "";
        string ExamClass = "";
        string ExamSubClass = "";
        string PerformDept = "";
        #region "页面事件"

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Templet_List));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            sesHID = Session["HospitalID"].ToString();
            if (Request.QueryString["PatientID"] != null)
            {
                PatientID = Request.QueryString["PatientID"].ToString();
            }
            if (Request.QueryString["AdmissionID"] != null)
            {
                AdmissionID = Request.QueryString["AdmissionID"].ToString();
            }
            // hidType is set only on first load; the hidden field carries it through postbacks.
            if (!IsPostBack)
            {
                if (Request.QueryString["Type"] != null)
                {
                    hidType.Value = Request.QueryString["Type"].ToString();
                }
            }
            // Read on every request, so btnSearch_Click repeats the query with the same
            // query-string values.
            if (Request.QueryString["TempletName"] != null)
            {
                TempletName = Request.QueryString["TempletName"].ToString();
            }
            if (Request.QueryString["ExamClass"] != null)
            {
                ExamClass = Request.QueryString["ExamClass"].ToString();
            }
            if (Request.QueryString["ExamSubClass"] != null)
            {
                ExamSubClass = Request.QueryString["ExamSubClass"].ToString();
            }
            if (Request.QueryString["PerformDept"] != null)
            {
                PerformDept = Request.QueryString["PerformDept"].ToString();
            }
            if (!IsPostBack)
            {
                Get_ExamTemplet();
            }
        }
        #endregion

        #region "Button事件"

        //查询方法
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            Get_ExamTemplet();
        }

        //删除模板
        protected void gvInfo_Temp_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.ToString() == "cmdDel")
            {
                // The command button sits in a cell inside the row, so two Parent steps reach the
                // row; cell 2 holds the template name.
                GridViewRow row = (GridViewRow)(((Control)e.CommandSource).Parent.Parent);
                string Temp_Name = row.Cells[2].Text.Trim();
                string Exam_Item = e.CommandArgument.ToString().Trim();
                try
                {
                    // A successful delete reloads the grid. A failed one writes an alert, and an
                    // exception redirects to the error page with ID 1 and its message.
                    if (BLL.Exam.Exam_base.DeleteTem(Temp_Name, Exam_Item, sesHID))
                    {
                        Get_ExamTemplet();
                    }
                    else
                    {
                        Response.Write("<script>alert('删除模板失败！')</script>");
                    }
                }
                catch (Exception ex)
                {
                    ErrorManager fLogin = new ErrorManager();
                    int intErrorID = 1;
                    fLogin.GoToErrorPage(intErrorID, ex.Message); 
                }
            }
        } 
        #endregion

        #region  自定义方法
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable Get_Templet_Item(string TempletName, string ExamClass)
        {
            // The hospital always comes from the session, never from the client.
            DataTable dt = BLL.Exam.Exam_base.Get_Templet_Item(TempletName, ExamClass, Session["HospitalID"].ToString());
            return dt;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable Get_Templet_Bill_Item(string TempletName, string ExamClass)
        {
            DataTable dt = BLL.Exam.Exam_base.Get_Templet_Bill_Item(TempletName, ExamClass, Session["HospitalID"].ToString());
            return dt;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable Get_SumCost(string TempletName, string ExamClass, string ExamItemNo)
        {
            // The hospital is passed before ExamItemNo in the BLL call.
            DataTable dt = BLL.Exam.Exam_base.Get_SumCost(TempletName, ExamClass, Session["HospitalID"].ToString(),ExamItemNo);
            return dt;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable Get_ExamSubClass(string ExamClass)
        {
            ArrayList al = new ArrayList();
            al.Add("ExamClass='" + SqlEscape(ExamClass) + "'");
            al.Add("HospitalID='" + Session["HospitalID"].ToString() + "'");
            DataTable dt = BLL.Exam.Exam_base.Get_GBExam_SubClass(al);
            return dt;
        } 

        /// <summary>
        /// 获取模板
        /// </summary>
        protected void Get_ExamTemplet()
        {
            // The list is always scoped to the session hospital. Filters apply only when hidType
            // is "2": name and subclass match substrings, while class and department match
            // exactly. With hidType "2" and ExamClass "CT", the conditions are a.HospitalID and
            // a.ExamClass='CT'; any other hidType lists every template of the hospital.
            ArrayList al = new ArrayList();
            al.Add("a.HospitalID='"+sesHID+"'");
            if (hidType.Value == "2")
            {
                if (TempletName.Trim() != "")
                {
                    al.Add("a.TempletName like '%" + SqlEscape(TempletName) + "%'");
                }
                if (ExamClass.Trim() != "") 
                {
                    al.Add("a.ExamClass='" + SqlEscape(ExamClass) + "'");
                }
                if (ExamSubClass.Trim() != "")
                {
                    al.Add("a.ExamSubClass like '%" + SqlEscape(ExamSubClass.Trim()) + "%'");
                }
                if (PerformDept.Trim() != "")
                {
                    al.Add("a.PerformDept = '" + SqlEscape(PerformDept.Trim()) + "'");
                }                
            }
            DataTable dt=BLL.Exam.Exam_base.Get_ExamTempletApply(al);
            if(dt!=null && dt.Rows.Count>0)
            {
                gvInfo_Temp.DataSource = dt;
                gvInfo_Temp.DataBind();
            }
            else
            {
                // Binding null shows the grid's empty state instead of stale rows.
                gvInfo_Temp.DataSource = null;
                gvInfo_Temp.DataBind();
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles single quotes so a value stays inside its literal; null yields an empty
            // string.
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
    }
}
