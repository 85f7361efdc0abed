/*
 * Question editor page. It reads an optional integer id from the query string into the public id
 * field, and on first load fills the course drop-down with every coursename in course_lists.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;

namespace exam.exam
{
    public class Ques_Edit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddl_coursename;
        protected System.Web.UI.WebControls.PlaceHolder ph_add;

        public int id = 0;//如果是要编辑，那么可以通过这个ID获取数据
        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws on an id that is present but not numeric; a missing id leaves 0.
            if (Request.QueryString["id"] != null) id = int.Parse(Request.QueryString["id"]);
            if (!Page.IsPostBack)
            {
                if (!Page.IsPostBack)
                {
                    DataSet ds = DBHelper.Instance.ExeDataSet(" select coursename from course_lists ");

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ddl_coursename.Items.Add(dr["coursename"].ToString());
                    }

                }
            }

        }
    }
}
