/*
 * Adds, edits or deletes one user in a dialog. The "id" query value selects the mode: a missing or
 * non-positive value means add, and otherwise the user is loaded for editing. The id is parsed on
 * every request, including postbacks, so the button handlers see the same uid. After a successful
 * save, the parent page reloads and its layer dialogs close.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Dotnet;

namespace ServiceDesk.Admin
{
    public partial class UserEditUser : System.Web.UI.Page
    {
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                // int.Parse throws when id is not a number.
                uid = int.Parse(Request.QueryString["id"]);
            }
            if (!Page.IsPostBack)
            {
                // In add mode only the add button shows, and the user name can be typed.
                if (uid <= 0)
                {
                    update.Visible = false;
                    del.Visible = false;
                    add.Visible = true;
                    username.ReadOnly = false;
                }
                else
                {
                    // Edit mode hides the password area and its required check, and makes the user
                    // name read-only.
                    pl_pwd.Visible = false;
                    RequiredFieldValidator1.Visible = false;
                    username.ReadOnly = true;
                    update.Visible = true;
                    del.Visible = true;
                    add.Visible = false;

                    DataTable dt = UsersHelper.GetUserInfoById(uid);
                    // If no user has this id, the fields stay empty, but the update and delete
                    // buttons are still shown.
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
                            // FindByValue returns null for an unknown value. The resulting
                            // exception is swallowed, and the list keeps its default choice.
                            sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                        }
                        catch { }
                        // Both arguments are the avatar path, encoded for a JavaScript string
                        // literal.
                        Page.RegisterStartupScript("initimg", "<script>ResetImg('" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "','" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "');</script>");

                    }

                }
            }


        }
        protected void update_Click(object sender, EventArgs e)
        {
            UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, department.Text, displayname.Text, tel.Text, fax.Text, office.Text, title.Text, staffcode.Text, image_small.Text, sex.SelectedItem.Value, intro.Text, mobile.Text, "");

            string jsstr;
            jsstr = "<script language=javascript>parent.location.href=parent.location.href; ;parent.layer.closeAll();</script>";
            Page.RegisterClientScriptBlock("close", jsstr);


        }
        protected void add_Click(object sender, EventArgs e)
        {

            // A result above zero means the user was created. Otherwise the name is reported as
            // already taken.
            int flag = UsersHelper.AddUser(username.Text, password.Text, displayname.Text, office.Text, fax.Text, tel.Text, email.Text, department.Text, image_small.Text, sex.SelectedItem.Value, title.Text, staffcode.Text, intro.Text, mobile.Text, "");
            if (flag > 0)
            {
                string jsstr;
                jsstr = "<script language=javascript>parent.location.href=parent.location.href; ;parent.layer.closeAll();</script>";
                Page.RegisterClientScriptBlock("close", jsstr);
            }
            else
            {
                Helper.Result(this, "用户名存在");
            }
        }
        protected void del_Click(object sender, EventArgs e)
        {
            UsersHelper.DeleteUser(uid);
            // Reloading without an id returns the page to add mode.
            Response.Redirect("UserEditUser.aspx");

        }
    }
}
