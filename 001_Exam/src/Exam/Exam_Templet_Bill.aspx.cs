/*
 * Shows the bill items of one exam template in a grid. On the first request it reads the template
 * name and exam class from the query string and turns them, with the session hospital ID, into
 * filter strings. It passes these filters to the business layer, and the returned table fills
 * gvInfo; postbacks skip the query.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace Exam
{
    public partial class Exam_Templet_Bill : System.Web.UI.Page
    {
        private string sesHID = "";

        private string TempletName = "";
        private string ExamClass = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            sesHID = Session["HospitalID"].ToString();
            if (!IsPostBack)
            {
                if (Request.QueryString["TempletName"] != null)
                {
                    TempletName = Request.QueryString["TempletName"].ToString();
                }
                if (Request.QueryString["ExamClass"] != null)
                {
                    ExamClass = Request.QueryString["ExamClass"].ToString();
                }
                Get_ExamTemplet();

            }
        }

        protected void Get_ExamTemplet()
        {
            ArrayList arr = new ArrayList();
            // Single quotes are doubled so the value stays inside its SQL literal, e.g. a'b
            // becomes a''b; a missing query parameter leaves the field empty, so the filter
            // compares against ''.
            arr.Add("TempletName='" + TempletName.Replace("'", "''") + "'");
            arr.Add("ExamClass='" + ExamClass.Replace("'", "''") + "'");
            arr.Add("a.HospitalID='" + sesHID + "'");

            DataTable dt = BLL.Exam.Exam_base.Get_Templet_Bill_Item(arr);
            if (dt != null && dt.Rows.Count > 0)
            {
                gvInfo.DataSource = dt;
                gvInfo.DataBind();
            }
            else
            {
                // Binding null clears the grid rather than leaving earlier rows on screen.
                gvInfo.DataSource = null;
                gvInfo.DataBind();
            }
        }
    }
}
