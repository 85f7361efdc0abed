/*
 * Maintains the users_dept department table through the lv_lists ListView. The page can add a row
 * from the name and order boxes, or delete rows whose ids are posted in hf_ids. It can also save
 * the order values edited in each list item. Each handler rebinds lv_lists after writing so the
 * list shows the current data.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;

namespace Admin.Admin
{
    public partial class UserDept : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {
                // Page_Load runs before the postback's click handler, so every postback drops the
                // cached deptstring, whether or not data changes. The registered script calls
                // ChkAll and reRender once the partial update has rendered.
                Cache.Remove("deptstring");                
                ScriptManager.RegisterStartupScript(Page, typeof(Page), "re_render", " ChkAll(); reRender(); ", true);
            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            string catname = txt_catname.Text;
            string orderid = txt_orderid.Text;

           

            // Both values are bound as string parameters. txt_orderid keeps its text after the
            // save, while txt_catname is cleared.
            SqlParameter[] ps ={new SqlParameter("@catname",catname),
                                             new SqlParameter("@orderid",orderid)
                                          };

            string sql = " insert into users_dept (catname,orderid) values(@catname,@orderid); ";

            DBHelper.Instance.ExeNonquery(sql, ps);

            txt_catname.Text = "";
            lv_lists.DataBind();
        }

       


        protected void btn_del_Click(object sender, EventArgs e)
        {
            // hf_ids is read from the raw request as a comma-separated list. Each piece is trimmed
            // and parsed, and non-integers are dropped. For example, "3, x,12" yields 3 and 12,
            // which gives "in (3,12)".
            string ids = Request["hf_ids"];

            List<string> idList = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                int idValue;
                if (int.TryParse(part.Trim(), out idValue))
                {
                    idList.Add(idValue.ToString());
                }
            }

            // A null field or one with no valid ids sends no delete, but the list is still
            // rebound.
            if (idList.Count > 0)
            {
                string sql = " delete from users_dept where id in (" + string.Join(",", idList) + ") ";

                DBHelper.Instance.ExeNonquery(sql);
            }

            lv_lists.DataBind();
        }

        protected void lb_update_order_Click(object sender, EventArgs e)
        {
            string sql = "";
            string id = "";
            string orderid = "";
            List<SqlParameter> ps = new List<SqlParameter>();
            int index = 0;
            foreach (ListViewItem dataItem in lv_lists.Items)
            {
                if (dataItem.ItemType == ListViewItemType.DataItem)
                {
                    // Both controls are looked up by id in each data item. If either is missing,
                    // the as-cast gives null and the property access throws.
                    id = (dataItem.FindControl("hf_id") as HiddenField).Value;
                    orderid = (dataItem.FindControl("txt_orderid") as TextBox).Text;

                    // Parameter names carry the item index so each item has its own pair. Two
                    // items give @orderid0/@id0 and @orderid1/@id1, all sent in one batch.
                    sql += "  update users_dept set orderid=@orderid" + index + " where id=@id" + index + "; ";
                    ps.Add(new SqlParameter("@orderid" + index, orderid));
                    ps.Add(new SqlParameter("@id" + index, id));
                    index++;
                }
            }

            // An empty sql means the list had no data items, so nothing runs and no rebind
            // happens.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql, ps.ToArray());

                lv_lists.DataBind();
            }
        }

    }
}
