/*
 * On the first load, binds the department table for the session's hospital to a repeater.
 * Postbacks rebind nothing.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using BLL.Exam;

namespace Exam
{
    public partial class Exam_Lis_PerformDept_Select : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load only; BindData reads the session again into its own local variable
        /// instead of using this field.
        /// </summary>
        public string sesHID = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                sesHID = Session["HospitalID"].ToString();
                BindData();
            }
        }
        public void BindData()
        {
            //部门代码表
            string sesHID = Session["HospitalID"].ToString();
            Repeater_Worker.DataSource = Exam_Report_Templet.Get_G_B_Dept_Info(sesHID);
            Repeater_Worker.DataBind();
        }
    }
}
