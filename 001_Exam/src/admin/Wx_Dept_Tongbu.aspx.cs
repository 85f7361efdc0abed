/*
 * Replaces the contents of qywx_dept with the department list returned by QywxParam.GetQywxDept.
 * It runs when the page is requested with from=exe or when the button is clicked. A null list
 * leaves the table as it is. Otherwise the table is truncated and every department is inserted in
 * one batched statement.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using NPOI.HSSF.UserModel;

namespace Admin
{
    public partial class Wx_Dept_Tongbu : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["from"] == "exe")
            {
                ExeDept();
            }

        }

        /// <summary>
        /// isapp is passed straight to GetQywxDept; the two branches differ only in that flag.
        /// </summary>
        public void ExeDept(bool isapp = true)
        {
            QywxDept[] ws = null;

            if (isapp)
            {
                ws = QywxParam.GetQywxDept(true);
            }
            else
            {
                ws = QywxParam.GetQywxDept(false);
            }

            if (ws == null)
            {

            }
            else
            {
                // Truncation runs as its own statement before the insert batch, so an error in the
                // batch leaves the table empty.
                DBHelper.Instance.ExeNonquery("truncate table qywx_dept");

                System.Text.StringBuilder s = new System.Text.StringBuilder();

                string str = "";
                foreach (QywxDept dr in ws)
                {
                    str = "";

                    // Single quotes in the name are doubled for the string literal; id, parentid
                    // and order are written unquoted as numbers.
                    str = "insert into qywx_dept(deptid,deptname,parentid,orderid) values (" + dr.id.ToString() + ",'" + dr.name.Replace("'", "''") + "'," + dr.parentid.ToString() + "," + dr.order.ToString() + "); ";

                    s.Append(str);



                }
                // An empty department array leaves the builder empty, so no batch is sent and the
                // table stays truncated.
                if(s.ToString()!="")
                {
                    DBHelper.Instance.ExeNonquery(s.ToString());

                }
            }
        }

      


        protected void Button1_Click(object sender, EventArgs e)
        {
            ExeDept(true);
            Helper.Result(this, " 操作成功");
        }
    }
}
