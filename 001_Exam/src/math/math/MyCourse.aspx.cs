/*
 * Maintains the course_lists table through a ListView with paging, inline edit and delete. The
 * list has no data source control: Bind loads every course, newest first, and rebinds. Each
 * handler that changes data, edit state or page calls Bind afterward so the ListView shows the
 * change.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace math.math
{
    public partial class MyCourse : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Binding only on first load; postbacks rely on view state unless a handler rebinds.
            if (!this.Page.IsPostBack)
            {
                Bind();
            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            string coursename = txt_catname.Text;
            SqlParameter[] paras = { new SqlParameter("@coursename", coursename) };
            string SQL = "insert into course_lists (coursename) values (@coursename);";
            DBHelper.Instance.ExeNonquery(SQL, paras);

            txt_catname.Text = "";
            Bind();

        }

        public void Bind()
        {
            string SQL = " select  * from course_lists order by id desc    ";



            DataSet ds = DBHelper.Instance.ExeDataSet(SQL);


            lv_lists.DataSource = ds;

            lv_lists.DataBind();



        }

        protected void lv_lists_PagePropertiesChanging1(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager's start row and page size are updated first, so the following Bind shows
            // the requested page.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }




        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {






        }

        protected void lv_lists_ItemEditing(object sender, ListViewEditEventArgs e)
        {

            lv_lists.EditIndex = e.NewEditIndex;
            Bind();

        }

        protected void lv_lists_ItemCanceling(object sender, ListViewCancelEventArgs e)
        {
            // An EditIndex of -1 leaves edit mode, so every item renders in its normal template.
            lv_lists.EditIndex = -1;
            Bind();

        }

        protected void lv_lists_ItemUpdating(object sender, ListViewUpdateEventArgs e)
        {
            ListViewDataItem item = lv_lists.Items[e.ItemIndex];

            // The edited name is taken from the item's second control, so the edit template must
            // keep the text box at index 1.
            string coursename = ((TextBox)item.Controls[1]).Text;

            // DataKeys at the same index hold the row's key value.
            string id = lv_lists.DataKeys[e.ItemIndex].Value.ToString();
            SqlParameter[] paras = { new SqlParameter("@coursename", coursename) };
            string SQL = " update course_lists  set coursename=@coursename where id="+id;

            DBHelper.Instance.ExeNonquery(SQL, paras);



            lv_lists.EditIndex = -1;
            Bind();


        }

        protected void lv_lists_ItemDeleting(object sender, ListViewDeleteEventArgs e)
        {
          
            string id = lv_lists.DataKeys[e.ItemIndex].Value.ToString();
            string SQL = " delete from course_lists  where id=" + id;

            DBHelper.Instance.ExeNonquery(SQL);

            Bind();

        }
    }
}
