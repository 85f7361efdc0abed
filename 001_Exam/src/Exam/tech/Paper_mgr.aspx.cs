/*
 * Paper management page that styles each grid row by its publish flag and switches that flag
 * through row commands. RowDataBound reads ispublish from the bound DataRowView and, for published
 * rows, hides delete and the title, option and member editing placeholders. For unpublished rows
 * it hides the copy and score placeholders instead, and in both cases it highlights the matching
 * yes or no button. RowCommand writes ispublish as 1 or 0 for the id carried in CommandArgument,
 * then rebinds GridView1 so RowDataBound restyles the rows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace exam.tech
{
    public partial class Paper_mgr : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows have no DataItem, so only data rows are styled.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView drv = e.Row.DataItem as DataRowView;
                // The flag is compared as text, so any value other than "1", including an empty
                // one from a null column, counts as unpublished.
                string ispublish = drv["ispublish"].ToString();



                Button btn_yes = e.Row.FindControl("btn_yes") as Button;
                Button btn_no = e.Row.FindControl("btn_no") as Button;
                Button btn_del = e.Row.FindControl("btn_del") as Button;

                PlaceHolder placeHolder_changetitle = e.Row.FindControl("ph_changetitle") as PlaceHolder;
                PlaceHolder placeHolder_changeoption = e.Row.FindControl("ph_changeoption") as PlaceHolder;
                PlaceHolder placeHolder_member = e.Row.FindControl("ph_member") as PlaceHolder;
                PlaceHolder placeHolder_score = e.Row.FindControl("ph_score") as PlaceHolder;
                PlaceHolder placeHolder_copy = e.Row.FindControl("ph_copy") as PlaceHolder;

                if (ispublish == "1")//yes
                {

                    btn_yes.CssClass = "layui-btn layui-btn-xs layui-btn-normal";
                    btn_no.CssClass = "layui-btn  layui-btn-xs layui-btn-primary";

                    btn_del.Visible = false;
                    placeHolder_changetitle.Visible = false;
                    placeHolder_changeoption.Visible = false;
                    placeHolder_member.Visible = false;
                    

                }
                else
                {
                    btn_yes.CssClass = "layui-btn layui-btn-xs layui-btn-primary";
                    btn_no.CssClass = "layui-btn  layui-btn-xs layui-btn-danger";


                    placeHolder_copy.Visible = false;
                    placeHolder_score.Visible = false;


                }



            }
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "publish1")
            {
                


                DBHelper.Instance.ExeNonquery(" update survery_defineactive set ispublish=1 where id=" + e.CommandArgument);
                // Rebinding reloads the rows so the changed row is restyled with its new flag.
                GridView1.DataBind();

            }

            if (e.CommandName == "publish0")
            {
                

                DBHelper.Instance.ExeNonquery(" update survery_defineactive set ispublish=0 where id=" + e.CommandArgument);
                GridView1.DataBind();

            }
        }
    }
}
