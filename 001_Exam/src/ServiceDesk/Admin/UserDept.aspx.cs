/*
 * Department maintenance page. It adds a users_dept row with a name and an order value, deletes
 * the rows whose ids are posted in hf_ids, and saves every order value edited in the list in one
 * batched command. Each change rebinds lv_lists so the list matches the database. On postbacks
 * Page_Load registers a startup script so the client functions chkAll and reRender run again after
 * the page returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace ServiceDesk.Admin
{
    public partial class UserDept : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

            if (this.Page.IsPostBack)
            {

                ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "re_render", " chkAll(); reRender(); ", true);

            }



        }

        protected void btn_save_Click(object sender, EventArgs e)
        {



            string catname = txt_catname.Text;
            string orderid = txt_orderid.Text;
            System.Data.SqlClient.SqlParameter[] paras = { new System.Data.SqlClient.SqlParameter("@catname", catname),
                                            new System.Data.SqlClient.SqlParameter("@orderid",orderid)
                                            };


            string SQL = " insert into users_dept (catname,orderid) values(@catname,@orderid); ";

            DBHelper.Instance.ExeNonquery(SQL, paras);

            // Only the name is cleared; the order text stays for the next entry.
            txt_catname.Text = "";

            lv_lists.DataBind();

        }

        protected void btn_del_Click(object sender, EventArgs e)
        {

            string ids = Request["hf_ids"];
            // Non-integer parts are dropped, so an empty or invalid selection returns before any
            // delete.
            ids = string.Join(",", (ids ?? "").Split(',').Select(x => x.Trim()).Where(x => { int n; return int.TryParse(x, out n); }));
            if (ids == "")
                return;


            string SQL = " delete from users_dept where id in (" + ids + ") ";
            DBHelper.Instance.ExeNonquery(SQL);
            lv_lists.DataBind();



        }

        protected void lb_update_order_Click(object sender, EventArgs e)
        {
            string s = "";
            string id = "";
            string orderid = "";
            List<System.Data.SqlClient.SqlParameter> paras = new List<System.Data.SqlClient.SqlParameter>();
            foreach (ListViewItem item in lv_lists.Items)
            {
                // Only data items carry hf_id and txt_orderid; other item types are skipped.
                if (item.ItemType == ListViewItemType.DataItem)
                {
                    id = ((HiddenField)item.FindControl("hf_id")).Value;
                    orderid = ((TextBox)item.FindControl("txt_orderid")).Text;
                    // n grows by two per item, so the first item uses @orderid0 and @id0, and the
                    // second @orderid2 and @id2.
                    int n = paras.Count;
                    s += "  update users_dept set orderid=@orderid" + n + " where id=@id" + n + "; ";
                    paras.Add(new System.Data.SqlClient.SqlParameter("@orderid" + n, orderid));
                    paras.Add(new System.Data.SqlClient.SqlParameter("@id" + n, id));
                }
            }


            if (s != "")
            {

                DBHelper.Instance.ExeNonquery(s, paras.ToArray());
                lv_lists.DataBind();

            }
        }


    }
}
