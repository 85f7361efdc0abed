/*
 * Lists the exam and lab classes of the logged-in hospital in a sortable, pageable grid. For each
 * row it also fills a drop-down and a label with the departments whose IDs are stored in that row.
 * Page_Load copies the hospital ID from the session into sesHID, and the paging and sorting
 * handlers pass it back to GDV_DB when they rebind. Sort column and direction live in ViewState,
 * and GDV_DB applies them on every bind. RowDataBound issues one department query for each row
 * that has the drop-down.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;

namespace Exam
{
    public partial class Exam_Lis_Class_PerFormDept_Add : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the session on every request, because paging and sorting postbacks also need
        /// it; it stays empty when a required session key is missing.
        /// </summary>
        public string sesHID = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            // When any of the three keys is missing, only an alert script is written. The request
            // still continues, and on first load the grid is bound with an empty hospital ID.
            if (null == Session["HospitalID"] || null == Session["WorkerID"] || null == Session["DeptID"])
            {
                Response.Write("<script>alert('你长时间没有登录，请重新登录！');</script>");
            }
            else
            {
                sesHID = Session["HospitalID"].ToString();//医院标识
                Hid_Hospitalid.Value = sesHID; 
            }
            // Postbacks keep the grid from view state unless a paging or sorting handler rebinds
            // it.
            if (!IsPostBack)
            {
                GDV_DB(sesHID);
            }
        }

        protected void GDV_DB(string str_Hospitalid)
        {
            try
            {
                DataTable dt = BLL.Exam.Exam_Report_Templet.Get_G_B_ExamLis_Class_Info(str_Hospitalid);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataView dataView1 = dt.DefaultView;
                    if (ViewState["SortExpression"] != null)
                    {
                        // Both keys are written together in Order_GridView_Sorting, so the
                        // direction is set whenever the expression is; "ExamClass" and "desc" give
                        // "ExamClass desc".
                        string sortString = ViewState["SortExpression"].ToString() + " " + ViewState["SortDirection"].ToString();
                        dataView1.Sort = sortString;
                    }
                    Order_GridView.DataSource = dataView1;
                    Order_GridView.DataBind();
                }
                else
                {
                    Order_GridView.DataSource = null;
                    Order_GridView.DataBind();
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // Only SqlException is wrapped, keeping the original as the inner exception; other
                // exceptions pass through unchanged.
                throw new ApplicationException("系统友情提示：" +
                    e.Message + "\n" + e.InnerException,
                    e);
            }
        }

        protected void Order_GridView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            Order_GridView.PageIndex = e.NewPageIndex;

            GDV_DB(sesHID);
        }

        protected void Order_GridView_Sorting(object sender, GridViewSortEventArgs e)
        {
            ViewState["SortExpression"] = e.SortExpression;
            // The first sort is ascending and each later click flips it. The direction is shared
            // by all columns, so sorting A ascending and then clicking B sorts B descending.
            if (ViewState["SortDirection"] == null)
            {
                ViewState["SortDirection"] = "asc";
            }
            else if (ViewState["SortDirection"].ToString() == "asc")
            {
                ViewState["SortDirection"] = "desc";
            }
            else
            {
                ViewState["SortDirection"] = "asc";
            }
            GDV_DB(sesHID);
        }

        protected void Order_GridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.ToolTip = "双击更改执行科室设置！";
                e.Row.Style.Value = "cursor:hand";
            }

            ImageButton ImageButtonZKYS = e.Row.FindControl("ImageButtonResult") as ImageButton;
            if (ImageButtonZKYS != null)
            {

                // Covers cells from index 5 up to, but not including, the last two; with 12 cells
                // that is indexes 5 through 9.
                for (int i = 5; i < e.Row.Cells.Count - 2; i++)
                {
                    e.Row.Cells[i].Attributes.Add("onclick", "return Update_Info('2')");//用来添加单元格单击事件
                }
            }


            DropDownList dropDownPackageUnitPrice = e.Row.FindControl("ddlPackageUnit") as DropDownList;
            string Dept_List = string.Empty;
            ArrayList al = new ArrayList();
            string Dept_Name = string.Empty;
            if (dropDownPackageUnitPrice != null)
            {
                // Cell 9 holds comma-separated department IDs; "3,7" becomes "3','7", giving
                // DeptID in ('3','7').
                Dept_List = e.Row.Cells[9].Text;
                if (Dept_List.IndexOf(",") > 0)
                {
                    Dept_List = Dept_List.Replace(",", "','");

                    al.Add("DeptID in ('" + Dept_List + "')");
                }
                else
                {
                    al.Add("DeptID in ('" + Dept_List + "')");
                }

                al.Add("DeptID in ('" + Dept_List + "')");
                al.Add("HospitalID='" + Session["HospitalID"].ToString() + "'");
                DataTable dt = BLL.Exam.Exam_Report_Templet.GetDate_Clinic_PerformDept(al);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dropDownPackageUnitPrice.DataSource = dt;
                    dropDownPackageUnitPrice.DataTextField = "DeptName";
                    dropDownPackageUnitPrice.DataValueField = "DeptID";
                    dropDownPackageUnitPrice.DataBind();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Dept_Name = Dept_Name + dt.Rows[i]["DeptName"].ToString() + ",";
                    }
                    // Cuts the trailing comma, so "A,B," becomes "A,B". This runs only when at
                    // least one row came back, so the string is never empty here.
                    Dept_Name = Dept_Name.Substring(0, Dept_Name.Length - 1);
                }


                Label Label_Info = e.Row.FindControl("Lab_Dept") as Label;
                if (Label_Info != null)
                {
                    Label_Info.Text = Dept_Name;
                }
            }
        }
    }
}
