/*
 * Lists exam templates for the session's hospital in a paged grid, optionally filtered by a name
 * fragment, and pre-ticks rows whose class and subclass appear in the Templet query string.
 * Page_Load puts the hospital and the Templet string into fields before any binding. selInfo
 * builds filter clauses and Get_ExamTemplet binds the result, and gvInfo_RowDataBound then checks
 * each bound row against strTemplet.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;

namespace Exam
{
public partial class Exam_TempletSel : System.Web.UI.Page
{
    private string strHospitalID = "";
    private string strTemplet = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        HisControl.HisLogin.ChkSession("");
        HisControl.HisLogin.SetHeaderNoCache();
        strHospitalID = Session["HospitalID"].ToString();
        // The query-string value is taken only when it equals the session value, so strHospitalID
        // always ends up as the session hospital.
        if (Request.QueryString["HospitalID"] != null && Request.QueryString["HospitalID"].ToString() == Session["HospitalID"].ToString())
        {
            strHospitalID = Request.QueryString["HospitalID"].ToString();
        }
        else
        {
            strHospitalID = Session["HospitalID"].ToString();
        }
        if (Request.QueryString["Templet"] != null)
        {
            strTemplet = Request.QueryString["Templet"].ToString();
        }

        // Only the first request binds here; search and paging postbacks rebind through their own
        // handlers.
        if (!IsPostBack)
        {
            selInfo();
        }
    }

    //绑定模板
    protected void Get_ExamTemplet(ArrayList AL)
    {
        DataTable dt = BLL.Exam.Exam_base.Get_ExamTempletApply(AL);
        if (dt != null && dt.Rows.Count > 0)
        {
            this.gvInfo.DataSource = dt;
            this.gvInfo.DataBind();
        }
        else
        {
            // An empty or null result binds null, so the grid is cleared instead of keeping the
            // previous rows.
            this.gvInfo.DataSource = null;
            this.gvInfo.DataBind();
        }
    }

    protected void selInfo()
    {
        ArrayList AL = new ArrayList();
        if (txtTempletName.Text.Trim() != "")
        {
            // Single quotes are doubled before the text goes into the LIKE clause, e.g. O'Neil
            // becomes O''Neil.
            AL.Add("a.TempletName like '%" + txtTempletName.Text.Trim().Replace("'", "''") + "%'");
        }
        AL.Add("a.HospitalID='" + strHospitalID.Replace("'", "''") + "'");

        Get_ExamTemplet(AL);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        selInfo();
    }

    protected void gvInfo_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index must be set before selInfo rebinds, or the grid would show the old
        // page again.
        this.gvInfo.PageIndex = e.NewPageIndex;
        selInfo();
    }

    protected void gvInfo_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Rows without a "chk" control, such as the header and footer, give null and are left
        // alone.
        CheckBox chkBox = e.Row.FindControl("chk") as CheckBox;
        if (chkBox != null)
        {
            if (strTemplet != "")
            {
                if (strTemplet.Contains('|'))
                {
                    string strExamClass = "";
                    string strExamSubClass = "";
                    string[] strary = strTemplet.Split('|');
                    // strTemplet holds class,subclass pairs each ending in '|'. The loop stops one
                    // short of the end, so "CT,Head|MR,Knee|" tests CT/Head and MR/Knee and skips
                    // the empty piece after the final '|'. Only the first two comma parts of a
                    // pair are used.
                    for (int i = 0; i < strary.Length - 1; i++)
                    {
                        if (strary[i].Contains(','))
                        {
                            strExamClass = strary[i].Split(',')[0];
                            strExamSubClass = strary[i].Split(',')[1];
                            if (!chkBox.Checked)
                            {
                                // Cells 2 and 3 are compared after trimming; once the box is
                                // checked, the remaining pairs are not tested.
                                if ((strExamClass.Trim() == e.Row.Cells[2].Text.Trim()) && (strExamSubClass.Trim() == e.Row.Cells[3].Text.Trim()))
                                {
                                    chkBox.Checked = true;
                                }
                            }
                        }


                    }
                }
            }
        }
    }

}
}
