/*
 * Exam_Category rows, sorted by xorder and limited by the base GetData to the current admin's
 * teacherid, are turned into a drop-down list or into an HTML fragment with one small text box per
 * category.
 */
using System.Data;
using System.Text;
using Ixrivan.Application;
using Ixrivan.DB;
using Ixrivan.Exam.Application;

namespace Ixrivan.Exam {	
    public  class Category: Table {
        public Category() {
            _objectName = "Exam_Category";
            _order = "xorder";
        }

        public void BindControl(System.Web.UI.WebControls.DropDownList control) {
            control.DataSource = GetData();
            control.DataTextField = "title";
            control.DataValueField = "id";
            control.DataBind();
        }

        public string GetRandomCategoryHTML() {
            DataView dv = GetData();
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < dv.Count; i++) {
                // Each input is named "category" plus the row id, so id 3 gives name="category3"
                // and a posted form can be matched back to its category. Title and box are
                // followed by five non-breaking spaces.
                sb.AppendFormat("{0}：{1}&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;", dv[i]["title"], "<input type=\"text\" name=\"category" + dv[i]["id"].ToString() + "\" class=\"textbox\" style=\"width:50px\" onfocus=\"textboxOnfocus(this);this.select();\" onblur=\"textboxOnblur(this)\" />");
            }
            return sb.ToString();
        }
    }
}
