/*
 * Lists the outpatient fee lines performed by the logged-in department, filtered by the search
 * form, with quantity and amount totals shown above a paged grid. Page_Load checks the session on
 * every request. Only on the first load does it fill the price-class and ordering-department lists
 * and set a default date range. The search button and grid paging both call GridviewDataBind,
 * which rebuilds the SQL from the current control values and runs it. The finished SQL is also
 * kept in a hidden field and in Session["ExportSql"] so that other requests can reuse it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using YYControls;
using System.Data.SqlClient;
using HisControl;
using System.Collections;
using BLL;
namespace Exam
{
    public partial class ExamLis_Outp_FeeQuery : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();
            // Read on every request, including postbacks; if the session has no HospitalID,
            // ToString on the null entry throws before anything else runs.
            string HospitalID = Session["HospitalID"].ToString();
            TitleTool1.Add("费用查询", "");

            if (!IsPostBack)
            {
                // The lists are filled only on the first request and come back from view state on
                // postbacks. BindDept appends without clearing, so calling it again would
                // duplicate the department entries.
                BindPriceClass(HospitalID);
                BindDept(HospitalID);

                // The physical folder of the application root is passed to the client through
                // hid_Url.
                string path = Page.Request.ApplicationPath;
                string url = HttpContext.Current.Server.MapPath(path);
                hid_Url.Value = url;

                // The default range covers four calendar days including today; for example, if
                // today is the 10th, the range is the 7th to the 10th.
                txt_BillDate_Start.Text = System.DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"); ;
                txt_BillDate_End.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, so O'Brien
        /// becomes O''Brien. A null value becomes an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void lb_Search_Click(object sender, EventArgs e)
        {
            GridviewDataBind();
        }

        /// <summary>
        /// Reads every filter control, builds a WHERE clause from the non-empty ones, runs the
        /// joined query, then sums the totals and binds the grid. Called on search and on each page
        /// change.
        /// </summary>
        private void GridviewDataBind()
        {
            string BeginDate, EndDate, OrderDept, PatientID, PatientName, PriceClass, PriceName, PriceCode, Spec, Unit;
            BeginDate = txt_BillDate_Start.Text.Trim();
            EndDate = txt_BillDate_End.Text.Trim();
            OrderDept = ddl_OrderDept.SelectedValue;
            PatientID = txt_PatientID.Text.Trim();
            PatientName = txt_PatientName.Text.Trim();
            PriceClass = drop_PriceClass.SelectedValue;
            PriceName = txt_PriceName.Text.Trim();
            PriceCode = h_PriceCode.Value;
            Spec = txt_Spec.Value;
            Unit = txt_Unit.Value;

            // Every query is limited to the session's department, whatever the user selects. This
            // value is concatenated as it is, without SqlValue.
            string strWhere = "where obill_recipe_detail.PerformDept='" + Session["DeptID"].ToString() + "' ";

            if (BeginDate != "")
            {
                // FeeDate is compared as its yyyy-MM-dd text (SQL Server style 120), so both ends
                // include the whole day. This works only if the text boxes hold that same format,
                // because the comparison is between strings.
                strWhere += " and convert(varchar(10),obill_master.FeeDate,120) >='" + SqlValue(BeginDate) + "' ";
            }
            if (EndDate != "")
            {
                strWhere += " and convert(varchar(10),obill_master.FeeDate,120) <='" + SqlValue(EndDate) + "' ";
            }
            if (OrderDept != "")
            {
                strWhere += " and obill_recipe_master.OrderDept = '" + SqlValue(OrderDept) + "'";
            }
            if (PatientID != "")
            {
                strWhere += " and obill_master.PatientID = '" + SqlValue(PatientID) + "'";
            }
            if (PatientName != "")
            {
                // A prefix match: "Wang" finds "Wangli" but not "Liwang".
                strWhere += " and obill_master.Name like '" + SqlValue(PatientName) + "%'";
            }

            // The item filter needs both the typed name and the hidden code. Once applied, the
            // class, spec and unit must also match exactly, so an empty Spec matches only rows
            // whose PriceSpec is an empty string.
            if ((PriceName != "") && (PriceCode != ""))//如果检索项目名不为空则进行查询
            {
                strWhere += " and obill_recipe_detail.PriceCode='" + SqlValue(PriceCode) + "' and obill_recipe_detail.PriceClass='" + SqlValue(PriceClass) + "' and obill_recipe_detail.PriceSpec='" + SqlValue(Spec) + "' and obill_recipe_detail.Unit = '" + SqlValue(Unit) + "' ";
            }

            // The aliases 数量, 应收 and 实收 are read back by name in the totals loop below, so
            // renaming them breaks the sums. Quantity is Amount times ItemSet. The inner join to
            // obill_invoice drops detail rows whose master has no matching invoice. Rows are
            // ordered newest FeeDate first.
            string sql = "select obill_recipe_master.VisitNo 就诊号,obill_recipe_master.oBillID 收费标识,obill_master.Name 姓名,obill_master.Sex 性别,"
+ "收费员=(select Name from G_B_Worker where obill_master.OperatorNo=WorkerID and HospitalID=obill_master.HospitalID),"
+ "类别=(SELECT ClassName from G_B_Price_Class where ClassCode=obill_recipe_detail.PriceClass and HospitalID=obill_recipe_detail.HospitalID),"
+ "obill_recipe_detail.PriceName 项目名称,obill_recipe_detail.PriceSpec 规格,obill_recipe_detail.Unit 单位,obill_recipe_detail.price 单价,"
+ "obill_recipe_detail.Amount*obill_recipe_detail.ItemSet  数量,obill_recipe_detail.Cost 应收,obill_recipe_detail.Fee 实收,"
+ "开单科室=(select DeptName from G_B_Dept where DeptID=obill_recipe_master.OrderDept and HospitalID=obill_recipe_master.HospitalID),"
+ "开单医生=(select Name from G_B_Worker where WorkerID=obill_recipe_master.OrderDoctor and HospitalID=obill_recipe_master.hospitalID) "
+ "from obill_recipe_detail "
+ "inner join obill_recipe_master on obill_recipe_master.hospitalID=obill_recipe_detail.hospitalID"
+ "                                and obill_recipe_master.VisitNo=obill_recipe_detail.VisitNo"
+ "                                and obill_recipe_master.RecipeNo=obill_recipe_detail.RecipeNo"
+ "                                and obill_recipe_master.oBillID=obill_recipe_detail.oBillID"
+ "                                inner join obill_invoice on"
+ "                                obill_invoice.hospitalID=obill_recipe_master.hospitalID and obill_invoice.oBillID=obill_recipe_master.oBillID and obill_invoice.InvoiceNo=obill_recipe_master.InvoiceNo "
+ "inner join obill_master on obill_master.hospitalID=obill_recipe_detail.hospitalID and obill_master.oBillID=obill_recipe_detail.oBillID "
+ strWhere
+ " order by obill_master.FeeDate desc ";

            DataTable dt;
            dt = DAL.CBase.myDataTable(sql);
            hid_Sql.Value = sql;
            Session["ExportSql"] = sql; //导出Excel（Exam_Disponse.ashx）所用的查询
            // The sums run over every returned row, not just the page the grid shows. Empty cells
            // count as 0, but a non-numeric value makes double.Parse throw. For example,
            // quantities 2 and 1.5 with one empty cell give a total of 3.5.
            double num = 0, yingshourmb = 0, shishourmb = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                num = num + (dt.Rows[i]["数量"].ToString().Trim() == "" ? 0.0 : double.Parse(dt.Rows[i]["数量"].ToString().Trim()));
                yingshourmb = yingshourmb + (dt.Rows[i]["应收"].ToString().Trim() == "" ? 0.0 : double.Parse(dt.Rows[i]["应收"].ToString().Trim()));
                shishourmb = shishourmb + (dt.Rows[i]["实收"].ToString().Trim() == "" ? 0.0 : double.Parse(dt.Rows[i]["实收"].ToString().Trim()));
            }
            // Totals are rounded to two decimals for display only. With no rows the summary is
            // cleared, not shown as zeros.
            if (dt.Rows.Count > 0)
            {
                Literal1.Text = "<b>总数量：</b>" + Math.Round(num, 2).ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<b>应收总计：</b>" + Math.Round(yingshourmb, 2).ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<b>实收总计：</b>" + Math.Round(shishourmb, 2).ToString();
            }
            else
            {
                Literal1.Text = "";
            }
            gridview1.DataSource = dt;
            gridview1.DataBind();
        }

        /// <summary>
        /// Paging reruns the whole query from the current control values, so filters edited without
        /// pressing search take effect on a page change.
        /// </summary>
        protected void gridview1_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            this.gridview1.PageIndex = e.NewPageIndex;
            GridviewDataBind();
        }

        //门诊开单科室
        private void BindDept(string strHospitalID)
        {
            // Departments are appended after any items declared in the page markup, with DeptName
            // as text and DeptID as value.
            DataTable dtDepts = BLL.Exam.Exam_base.GetClinicDept(strHospitalID);
            for (int i = 0; i < dtDepts.Rows.Count; i++)
            {
                ddl_OrderDept.Items.Insert(ddl_OrderDept.Items.Count, new ListItem(dtDepts.Rows[i]["DeptName"].ToString(), dtDepts.Rows[i]["DeptID"].ToString()));
            }
        }

        //医嘱类代码
        private void BindPriceClass(string strHospitalID)
        {
            // Price classes for this hospital, excluding codes A, B and C, go into the list. A
            // "请选择" item with an empty value is then put first, which leaves PriceClass empty
            // until the user picks a class.
            try
            {
                ArrayList strLstWhere = new ArrayList();
                strLstWhere.Add("HospitalID='" + strHospitalID + "'");
                strLstWhere.Add("ClassCode not in ('A','B','C')");

                DataTable priceClass = BLL.Exam.Exam_Report.GetGBPriceClass(strLstWhere);

                drop_PriceClass.DataSource = priceClass;
                drop_PriceClass.DataTextField = "ClassName";
                drop_PriceClass.DataValueField = "ClassCode";
                drop_PriceClass.DataBind();
                ListItem DefaultPriceClass = new ListItem("请选择", "");

                drop_PriceClass.Items.Insert(0, DefaultPriceClass);//插入默认的项
            }
            catch (Exception)
            {
            }
        }
    }
}
