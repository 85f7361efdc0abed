/*
 * Shows an exam application's details in a dialog, filled from one '@'-separated ApplyInfo query
 * value. Page_Load checks the session and fills the controls through InitTxt when ApplyInfo is
 * present. It also stores Flag in hid_Flag, and with Flag "Apply" it makes the fields read-only or
 * disabled.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DAL;
using BLL.Exam;

namespace Web.Exam
{
    public partial class Exam_Report_ApplyInfoDialog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            if (Request.QueryString["ApplyInfo"] != null)
            {
                string strApplyInfo = Request.QueryString["ApplyInfo"].ToString();
                InitTxt(strApplyInfo);
            }
            if (Request.QueryString["Flag"] != null)
            {
                hid_Flag.Value = Request.QueryString["Flag"].ToString();
                // Only the exact text "Apply" locks the fields; any other Flag value is just
                // stored.
                if (Request.QueryString["Flag"].ToString() == "Apply")
                {
                    ddl_PatientSource.Enabled = false;
                    txt_OrganizationName.ReadOnly = true;
                    cb_ExamPosition.Enabled = false;
                    txt_SpecimenDate.ReadOnly = true;
                    txt_ClinicSYMP.ReadOnly = true;
                    txt_PHYSSIGN.ReadOnly = true;
                    txt_RELEVANTLis.ReadOnly = true;
                    txt_ClinicDiag.ReadOnly = true;
                    txt_RELEVANTDiag.ReadOnly = true;
                    txt_ReqMemo.ReadOnly = true;
                }

            }
        }

        private void InitTxt(string strApplyInfo)
        {
            string strApply = strApplyInfo;
            string[] strApplyArr = strApply.Split('@');
            // The value must split into exactly ten parts, in control order, or no control is
            // filled. A '@' inside any field changes the count and leaves the form blank. Part 2
            // checks the box only when it is "1".
            if (strApplyArr.Length == 10)
            {
             ddl_PatientSource.SelectedValue=strApplyArr[0];
             txt_OrganizationName.Text = strApplyArr[1];
             if (strApplyArr[2] == "1")
             {
                 cb_ExamPosition.Checked = true;
             }
             else
             {
                 cb_ExamPosition.Checked = false;
             }
             txt_SpecimenDate.Text = strApplyArr[3];
             txt_ClinicSYMP.Text = strApplyArr[4];
             txt_PHYSSIGN.Text = strApplyArr[5];
             txt_RELEVANTLis.Text = strApplyArr[6];
             txt_ClinicDiag.Text = strApplyArr[7];
             txt_RELEVANTDiag.Text = strApplyArr[8];
             txt_ReqMemo.Text = strApplyArr[9];
            }
        
        
        }
    }
}
