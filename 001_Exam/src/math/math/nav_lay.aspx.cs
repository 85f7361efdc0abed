/*
 * Writes the first table returned by LayTreeHelper.GetData as a JSON array of row objects. The
 * types request value is passed through as is, and it is null when absent.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Newtonsoft.Json;


namespace math.math
{
public partial class nav_lay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string types = Request["types"];

        DataSet ds = LayTreeHelper.GetData(types);

        string data = JsonConvert.SerializeObject(ds.Tables[0]);
        Response.Write(data);
    }
}
}
