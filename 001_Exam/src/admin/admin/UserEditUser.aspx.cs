/*
 * Add, edit and delete form for a single users_users record, meant to run inside a layer dialog of
 * a parent window. A query id greater than zero puts the form in edit mode: username is read-only,
 * the password panel is hidden, and the fields are loaded through UsersHelper.GetUserInfoById. Any
 * other id gives add mode. Saving goes through UsersHelper.UpdateUser or AddUser and can email the
 * credentials when cb_notice is checked; the dialog then closes by reloading the parent. Deleting
 * reloads this page without an id, which returns the form to add mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

namespace Admin.Admin
{
    public partial class UserEditUser : AdmBase
    {
        /// <summary>
        /// Parsed on every request, postbacks included, so the click handlers see the same id. A
        /// non-numeric id makes int.Parse throw, and a missing id leaves it at 0.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                uid = int.Parse(Request.QueryString["id"]);
            }

            if (!Page.IsPostBack)
            {
                if (uid <= 0)
                {
                    update.Visible = false;
                    del.Visible = false;
                    add.Visible = true;
                    username.ReadOnly = false;

                }
                else
                {
                    pl_pwd.Visible = false;
                    // A validator whose Visible is false is treated as valid and does not check.
                    // This lets edit-mode posts go through without the check
                    // RequiredFieldValidator1 would make.
                    RequiredFieldValidator1.Visible = false;
                    username.ReadOnly = true;
                    update.Visible = true;
                    del.Visible = true;
                    add.Visible = false;

                    DataTable dt = UsersHelper.GetUserInfoById(uid);

                    // An unknown id leaves every field empty while the edit-mode buttons stay
                    // visible.
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        username.Text = dr["username"].ToString();
                        email.Text = dr["email"].ToString();
                        mobile.Text = dr["mobile"].ToString();
                        department.Text = dr["department"].ToString();
                        displayname.Text = dr["displayname"].ToString();
                        tel.Text = dr["tel"].ToString();
                        fax.Text = dr["fax"].ToString();
                        office.Text = dr["office"].ToString();
                        title.Text = dr["title"].ToString();
                        staffcode.Text = dr["staffcode"].ToString();
                        image_small.Text = dr["avtor"].ToString();


                        intro.Text = dr["intro"].ToString();

                        try
                        {
                            // FindByValue returns null when the stored sex value matches no item.
                            // The exception that follows is swallowed, so the list keeps its
                            // default selection.
                            sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                        }
                        catch
                        {

                        }

                        // The avatar path is encoded for a JavaScript string literal and passed as
                        // both arguments of ResetImg.
                        this.Page.RegisterStartupScript("initimg", "<script>ResetImg('" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "','" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "');</script>");
                    }



                }
            }



        }

        protected void update_Click(object sender, EventArgs e)
        {    
            // uid here is the id parsed from the query string in Page_Load; password.Text is
            // passed even when it is empty.
            UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, department.Text, displayname.Text, tel.Text, fax.Text, office.Text, title.Text,
                staffcode.Text, image_small.Text,
            sex.SelectedItem.Value, intro.Text, mobile.Text, "");

            if (cb_notice.Checked)
            {
                // The password email goes out only when the box is checked and a new password was
                // typed.
                if(password.Text!="")
                {
                    string fullurl = Helper.GetFullUrl("");
                    Helper.Sendmail(email.Text, "您好，账户密码通知", "您的账户用户名为 " + username.Text + ", 密码为 " + password.Text + "  <br> <br> 系统地址为 <a href=" + fullurl + ">" + fullurl + "</a>");


                }
                
            }

            // Reloads the parent page and closes all of its layer dialogs.
            string clientscript = "<script language=javascript>parent.location.href=parent.location.href; ;parent.layer.closeAll();</script>";
            this.Page.RegisterClientScriptBlock("close", clientscript);


        }

       

        protected void add_Click(object sender, EventArgs e)
        {            
            int n = UsersHelper.AddUser(username.Text, password.Text, displayname.Text, office.Text, fax.Text, tel.Text,
            email.Text, department.Text, image_small.Text, sex.SelectedItem.Value, title.Text, staffcode.Text
            , intro.Text, mobile.Text, "");

            // A result of 0 or less is reported as an existing username. In that case no email is
            // sent and the dialog stays open.
            if (n>0)
            {
                if (cb_notice.Checked)
                {
                    string fullurl = Helper.GetFullUrl("");
                    Helper.Sendmail(email.Text, "您好，账户建立通知", "您的账户已经建立，用户名为 " + username.Text + ", 初始密码为 " + password.Text + "  <br> <br> 系统地址为 <a href=" + fullurl + ">" + fullurl + "</a>");


                }
                string clientscript = "<script language=javascript>parent.location.href=parent.location.href; ;parent.layer.closeAll();</script>";
                this.Page.RegisterClientScriptBlock("close", clientscript);
            }
            else
            {
                Helper.Result(this, "用户名存在");
            }
        }

        protected void del_Click(object sender, EventArgs e)
        {
            UsersHelper.DeleteUser(uid);
            // Redirecting without an id shows a blank form in add mode.
            Response.Redirect("UserEditUser.aspx");
        }
    }
}
