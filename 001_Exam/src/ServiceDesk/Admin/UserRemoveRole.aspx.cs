/*
 * Deletes one user-to-role link on every request. A missing or non-numeric id makes int.Parse
 * throw before any delete.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dotnet;
using Dotnet.Admin;

namespace ServiceDesk.Admin
{
    public partial class UserRemoveRole : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int id = int.Parse(Request["id"]);
            DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where id=" + id);

        }
    }
}
