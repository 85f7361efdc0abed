/*
 * Accepts one uploaded file, stores it with AppHelper.SaveFile and answers with JSON holding the
 * saved name. Any failure, including a request with no file, returns status 500 instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;


namespace ServiceDesk.Api
{
    public class Upload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string appPath = AppHelper.GetAppPath();
                HttpPostedFile file = Request.Files[0];

                string strName = AppHelper.SaveFile(file);
                Response.ContentType = "application/json";
                Response.Write("{\"name\":\"" + strName + "\"}");

            }
            catch (Exception)
            {
                Response.StatusCode = 500;
            }

        }
    }
}
