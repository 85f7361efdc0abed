/*
 * Shows a patient's extended information form. On first load six drop-down lists are bound from
 * Exam_Report lookups, each led by a blank-valued 请选择 item. Query values then fill the form:
 * PatInfo carries 25 pipe-separated fields mapped by position, Flag=Apply locks the form, and
 * PhoneticCode with WangCode override the two code boxes and mark hid_Temp as New. These query
 * steps run on every request, postbacks included, in the order PatInfo, lock, codes, so a later
 * step wins over an earlier one.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using BLL.Exam;

namespace Web.Exam
{
    public class Exam_ExamLisPatInfo : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm mainForm;
        protected ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected TextBox txt_OutPNo;
        protected TextBox txt_InPNo;
        protected TextBox txt_EnName;
        protected DropDownList ddl_Country;
        protected DropDownList ddl_Native;
        protected DropDownList ddl_Nation;
        protected DropDownList ddl_BloodType;
        protected DropDownList ddl_RhBloodType;
        protected DropDownList ddl_Marriage;
        protected DropDownList ddl_CertificateClass;
        protected TextBox txt_CertificateNo;
        protected DropDownList ddl_Occupation;
        protected TextBox txt_Imp_person;
        protected TextBox txt_Address;
        protected TextBox txt_ZipCode;
        protected TextBox txt_Email;
        protected TextBox txt_MobilePhone;
        protected TextBox txt_HomePhone;
        protected TextBox txt_BusinessPhone;
        protected DropDownList ddl_InsuranceType;
        protected TextBox txt_InsuranceID;
        protected TextBox txt_Fax;
        protected TextBox txt_PhoneticCode;
        protected TextBox txt_WangCode;
        protected HiddenField hid_PatInfoFlag;
        protected HiddenField hid_Temp;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(Exam_ExamLisPatInfo));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            // Lists are bound only on the first request. InitTxt below needs their items in place,
            // because a DropDownList given a SelectedValue it does not contain throws.
            if (!Page.IsPostBack)
            {
                Bind_Area();
                Bind_Nation();
                Bind_Country();
                Bind_Occupation();
                Bind_CertificateClass();
                Bind_InsuranceType();
            }
            // Runs on postbacks too, so the query values are reapplied over anything the user
            // posted.
            if (Request.QueryString["PatInfo"] != null)
            {
                string strPatInfo = Request.QueryString["PatInfo"].ToString();
                InitTxt(strPatInfo);
            }
            if (Request.QueryString["Flag"] != null && Request.QueryString["Flag"].ToString() == "Apply")
            {
                // Only direct children of the form are visited, so controls inside a panel or
                // other container are not locked; text boxes become read-only and drop-down lists
                // disabled.
                foreach (System.Web.UI.Control ctrl in this.Page.Form.Controls)
                {
                    if (ctrl is TextBox)
                    {
                        TextBox tb = (TextBox)ctrl;
                        tb.ReadOnly = true;
                    }
                }
                foreach (System.Web.UI.Control ctrl in this.Page.Form.Controls)
                {
                    if (ctrl is DropDownList)
                    {
                        DropDownList DDL = (DropDownList)ctrl;
                        DDL.Enabled = false;
                    }
                }
            }
            // Both values must be present. This runs after InitTxt, so it overrides PatInfo fields
            // 22 to 24.
            if (Request.QueryString["PhoneticCode"] != null && Request.QueryString["WangCode"] != null)
            {
                txt_PhoneticCode.Text = Request.QueryString["PhoneticCode"].ToString();
                txt_WangCode.Text = Request.QueryString["WangCode"].ToString();
                hid_Temp.Value = "New";
            }
        }

        private void InitTxt(string strPatInfo)
        {
            // Needs exactly 25 fields, that is 24 '|' separators. Any other count, including an
            // empty string, which splits into one field, leaves the form untouched.
            string[] strarrPatInfo = strPatInfo.Split('|');
            if (strarrPatInfo.Length == 25)
            {
                txt_OutPNo.Text = strarrPatInfo[0];
                txt_InPNo.Text = strarrPatInfo[1];
                txt_EnName.Text = strarrPatInfo[2];
                // Each drop-down value must be one of the list's values or empty, where empty
                // selects the 请选择 item; anything else makes the assignment throw.
                ddl_Country.SelectedValue = strarrPatInfo[3];
                ddl_Native.SelectedValue = strarrPatInfo[4];
                ddl_Nation.SelectedValue = strarrPatInfo[5];
                ddl_BloodType.SelectedValue = strarrPatInfo[6];
                ddl_RhBloodType.SelectedValue = strarrPatInfo[7];
                ddl_Marriage.SelectedValue = strarrPatInfo[8];
                ddl_CertificateClass.SelectedValue = strarrPatInfo[9];
                txt_CertificateNo.Text = strarrPatInfo[10];
                ddl_Occupation.SelectedValue = strarrPatInfo[11];
                txt_Imp_person.Text = strarrPatInfo[12];
                txt_Address.Text = strarrPatInfo[13];
                txt_ZipCode.Text = strarrPatInfo[14];
                txt_Email.Text = strarrPatInfo[15];
                txt_MobilePhone.Text = strarrPatInfo[16];
                txt_HomePhone.Text = strarrPatInfo[17];
                txt_BusinessPhone.Text = strarrPatInfo[18];
                ddl_InsuranceType.SelectedValue = strarrPatInfo[19];
                txt_InsuranceID.Text = strarrPatInfo[20];
                txt_Fax.Text = strarrPatInfo[21];
                txt_PhoneticCode.Text = strarrPatInfo[22];
                txt_WangCode.Text = strarrPatInfo[23];
                // The last field goes to hid_Temp, the same hidden field the PhoneticCode branch
                // sets to New.
                hid_Temp.Value = strarrPatInfo[24];
            }
        }

        protected void Bind_Area()
        {
            // Every Bind_ method follows this pattern: bind a lookup DataSet, then insert a 请选择
            // item with an empty value at index 0. Inserting after DataBind keeps the item from
            // being cleared by the binding, and lets an empty PatInfo field select it.
            DataSet ds = Exam_Report.GetData_Area();
            ddl_Native.DataSource = ds;
            ddl_Native.DataTextField = "AreaName";
            ddl_Native.DataValueField = "AreaCode";
            ddl_Native.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_Native.Items.Insert(0, item);
        }

        protected void Bind_Nation()
        {
            DataSet ds = Exam_Report.GetData_Nation();
            ddl_Nation.DataSource = ds;
            ddl_Nation.DataTextField = "NationName";
            ddl_Nation.DataValueField = "NationCode";
            ddl_Nation.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_Nation.Items.Insert(0, item);
        }

        protected void Bind_Country()
        {
            DataSet ds = Exam_Report.GetData_Country();
            ddl_Country.DataSource = ds;
            ddl_Country.DataTextField = "CountryName";
            ddl_Country.DataValueField = "CountryCode";
            ddl_Country.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_Country.Items.Insert(0, item);
        }

        protected void Bind_Occupation()
        {
            DataSet ds = Exam_Report.GetData_Occupation();
            ddl_Occupation.DataSource = ds;
            ddl_Occupation.DataTextField = "OccupationName";
            ddl_Occupation.DataValueField = "OCcupationCode";
            ddl_Occupation.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_Occupation.Items.Insert(0, item);
        }

        protected void Bind_CertificateClass()
        {
            DataSet ds = Exam_Report.GetData_CertificateClass();
            ddl_CertificateClass.DataSource = ds;
            ddl_CertificateClass.DataTextField = "CertificateClassName";
            // The name serves as both text and value, so PatInfo field 9 must carry the
            // certificate class name, not a code.
            ddl_CertificateClass.DataValueField = "CertificateClassName";
            ddl_CertificateClass.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_CertificateClass.Items.Insert(0, item);
        }

        protected void Bind_InsuranceType()
        {
            DataSet ds = Exam_Report.GetData_InsuranceType();
            ddl_InsuranceType.DataSource = ds;
            // Likewise, PatInfo field 19 must carry the insurance type text itself.
            ddl_InsuranceType.DataTextField = "InsuranceType";
            ddl_InsuranceType.DataValueField = "InsuranceType";
            ddl_InsuranceType.DataBind();
            ListItem item = new ListItem("请选择", "");
            ddl_InsuranceType.Items.Insert(0, item);
        }
    }
}
