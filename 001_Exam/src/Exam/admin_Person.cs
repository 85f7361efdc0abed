/*
 * Lists student records (Person rows with Limit_Id 3) in a repeater with an AspNetPager, filtered
 * by year, speciality and class drop-downs. The academy list drives the speciality list and the
 * speciality list drives the class list; each change rebuilds the dependent list and then reruns
 * Init_Data, which builds the SQL and hands it to Config.BindCtrl. On first load, query-string
 * values preselect the filters so a returning page restores the same view. The import button only
 * shows the upload row, and exceltodt reads the first table of an uploaded .xls file through the
 * Jet OLE DB provider.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;
using WelroVex;
namespace Exam
{
    public class admin_Person : System.Web.UI.Page
    {
        public Config conn = new Config();		//初始化公共函数
        Exam.Modules.DAL.DataExcalIn excel = new Exam.Modules.DAL.DataExcalIn();
        Exam.Modules.DAL.AdminExamDAL exDal = new Exam.Modules.DAL.AdminExamDAL();
        protected System.Web.UI.WebControls.Repeater rpt;
        protected WelroVex.AspNetPager pager;
        protected System.Web.UI.WebControls.DropDownList DropYear;
        protected System.Web.UI.WebControls.DropDownList DropSpe;
        protected System.Web.UI.WebControls.DropDownList DropClass;
        protected System.Web.UI.WebControls.CheckBox ChkOne;
        protected System.Web.UI.WebControls.Button btnIn;
        protected System.Web.UI.WebControls.Label lblSuccessNum;
        protected System.Web.UI.HtmlControls.HtmlTableRow tbSearchPanel;
        protected System.Web.UI.HtmlControls.HtmlInputFile upfile;
        protected System.Web.UI.WebControls.Button btn_Add;
        protected System.Web.UI.WebControls.DropDownList DropInt;

        #region 页面初始化
        public void Page_Load(object src, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The upload row starts hidden; SetTdstyle is the only place that shows it.
                tbSearchPanel.Style.Add("DISPLAY", "none");
                Init_Prop();
                // Academies must be bound before Introduction is matched, and BindDropSpe runs
                // after that match so the speciality list belongs to the chosen academy.
                BindAcademy();
                //学院定位
                if (Request["Introduction"] != null)
                {
                    // Introduction and Spec are matched against the items first, so an unknown
                    // value is ignored; Year and Class are assigned directly, and a value missing
                    // from a non-empty list makes the setter throw.
                    foreach (ListItem li in DropInt.Items)
                    {
                        if (li.Value == Request["Introduction"])
                        {
                            DropInt.SelectedValue = Request["Introduction"];
                            break;
                        }
                    }
                }
                //年级定位
                if (Request["Year"] != null)
                {
                    DropYear.SelectedValue = Request["Year"];
                }
                //班级定位
                if (Request["Class"] != null)
                {
                    DropClass.SelectedValue = Request["Class"];
                }
                //绑定专业信息
                BindDropSpe();
                //专业定位
                if (Request["Spec"] != null)
                {
                    foreach (ListItem li in DropSpe.Items)
                    {
                        if (li.Value == Request["Spec"])
                        {
                            DropSpe.SelectedValue = Request["Spec"];
                            break;
                        }
                    }
                }

                PageInitialize();
                Init_Data();
                if (Request["ErrorInfo"] != null && Request["ErrorInfo"].ToString()=="Error")
                {
                    Response.Write("<script>alert('该学生还有未完成的考试,现在不能删除!')</script>");
                }
            }
        }
        private void PageInitialize()
        {
            // HttpRequest's indexer matches keys regardless of case, so year and class read the
            // same values as Year and Class in Page_Load.
            if (Request["year"] != null)
            {
                // Needs at least eight items in DropYear; that item's selection is cleared before
                // the new value is set.
                DropYear.Items[7].Selected = false;
                DropYear.SelectedValue = Request["year"];
            }
            if (Request["class"] != null)
            {
                DropClass.SelectedValue = Request["class"];
            }
            if (Request["Speciality"] != null)
            {
                DropSpe.SelectedValue = Request["Speciality"];
            }
        }
        #endregion

        #region 初始化
        private void Init_Prop()
        {
            try
            {
                System.Web.UI.Control[] ctrls = { btn_Add };
                conn.CtrlAttributes(ctrls, "htc_btn");
            }
            catch (Exception)
            {
            }
        }
        private void Init_Data()
        {
            try
            {
                // sql is the full query, and txtSql0 repeats its FROM and WHERE part without the
                // SELECT; both receive the same filters so they stay in step for BindCtrl.
                string sql = "Select * from Person where Limit_Id=3";
                string order = " order by Person_id";
                string txtSql0 = "Person where Limit_Id=3";

                // An empty selection adds no condition; each value goes through SqlText, so a
                // value O'Neil becomes year='O''Neil'.
                if (DropYear.SelectedValue != "")
                {
                    sql += " and year='" + SqlText(DropYear.SelectedValue) + "'";
                    txtSql0 += " and year='" + SqlText(DropYear.SelectedValue) + "'";
                }
                if (DropSpe.SelectedValue != "")
                {
                    sql += " and Speciality='" + SqlText(DropSpe.SelectedValue) + "'";
                    txtSql0 += " and Speciality='" + SqlText(DropSpe.SelectedValue) + "'";
                }
                if (DropClass.SelectedValue != "")
                {
                    sql += " and class='" + SqlText(DropClass.SelectedValue) + "'";
                    txtSql0 += " and class='" + SqlText(DropClass.SelectedValue) + "'";
                }

                sql += order;

                //绑定数据
                conn.BindCtrl(txtSql0, sql, rpt, pager);
            }
            catch (Exception)
            {
                // Any exception is swallowed, leaving the repeater with its previous content.
                return;
            }
        }
        //转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Null is returned unchanged; otherwise every single quote is doubled.
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }
        private void BindDropSpe() //专业初始化
        {
            try
            {
                // Specialities are fetched for the selected academy, so DropInt must be bound
                // first.
                string AcademyID = DropInt.SelectedValue;
                DropSpe.DataSource = exDal.GetPersonSpe(AcademyID);
                DropSpe.DataTextField = "Speciality";
                DropSpe.DataValueField = "Speciality";
                DropSpe.DataBind();
            }
            catch (Exception)
            {
                return;
            }
        }
        private void BindDropClass()	//班级初始化
        {
            try
            {
                // Classes depend on the selected speciality, so this must follow any rebind of
                // DropSpe.
                DropClass.DataSource = exDal.GetStuClass(DropSpe.SelectedValue);
                DropClass.DataTextField = "class";
                DropClass.DataValueField = "class";
                DropClass.DataBind();
            }
            catch (Exception)
            {
                return;
            }
        }
        private void BindAcademy()
        {
            try
            {
                DropInt.DataSource = exDal.GetAcademy();
                DropInt.DataTextField = "Introduction";
                DropInt.DataValueField = "Introduction";
                DropInt.DataBind();
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion

        #region 添加修改删除
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.DropYear.SelectedIndexChanged += new System.EventHandler(this.DropYear_SelectedIndexChanged);
            this.DropInt.SelectedIndexChanged += new System.EventHandler(this.DropInt_SelectedIndexChanged);
            this.DropSpe.SelectedIndexChanged += new System.EventHandler(this.DropSpe_SelectedIndexChanged);
            this.DropClass.SelectedIndexChanged += new System.EventHandler(this.DropClass_SelectedIndexChanged);
            this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
            this.btnIn.Click += new System.EventHandler(this.btnIn_Click);
            this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        //增加数据
        private void btn_Add_Click(object sender, System.EventArgs e)
        {
            //传递班级参数,年级参数,班种参数到增加学生界面
            Response.Redirect("admin_Person_Edit.aspx?Year=" + HttpUtility.UrlEncode(DropYear.SelectedValue) + "&Spec=" + HttpUtility.UrlEncode(DropSpe.SelectedValue) + "&class=" + HttpUtility.UrlEncode(DropClass.SelectedValue) + "&academy=" + HttpUtility.UrlEncode(DropInt.SelectedValue)); 
        }

        #region 翻页
        private void pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // The new index is set before Init_Data so the binding uses it.
            pager.CurrentPageIndex = e.NewPageIndex;
            Init_Data();
            tbSearchPanel.Style.Add("DISPLAY", "none");
        }
        private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Init_Data();
        }
        #endregion
        #region 方法
        //判断性别
        public string GetSex(string Sex)
        {
            // Only "0" maps to the female label; any other value, null included, gives the male
            // label.
            if (Sex == "0")
            {
                return "女";
            }
            return "男";
        }
        private void DropSpe_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new speciality rebuilds the class list before the records are reloaded.
            BindDropClass();
            Init_Data();
            tbSearchPanel.Style.Add("DISPLAY", "none");

        }

        private void DropClass_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Init_Data();
            tbSearchPanel.Style.Add("DISPLAY", "none");
        }

        private void DropYear_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Init_Data();
            tbSearchPanel.Style.Add("DISPLAY", "none");
        }

        private void btnIn_Click(object sender, System.EventArgs e)
        {
            // Shows a notice, opens the upload row and reloads the records and the academy and
            // speciality lists; no file is read here.
            Response.Write("<script>alert('此功能只对正式版开放')</script>");
            SetTdstyle();
            Init_Data();
            BindAcademy();
            BindDropSpe();
        }
        ///// <summary>
        ///// 从Excel文件中读取内容到DateTable
        ///// </summary>
        public System.Data.DataTable exceltodt(string path, string SheetName)
        {
            //Excel文件选择
            if (upfile.PostedFile.ContentLength > 0 && upfile.Value.ToString() != "")
            {
                // The extension is taken from the last dot and must be exactly .xls; a name with
                // no dot makes Substring throw.
                string strFileName = upfile.PostedFile.FileName;
                string v = strFileName.Substring(strFileName.LastIndexOf("."));
                if (v == ".xls")
                {
                    // The result is used as the file name under uploadfolder unless it equals
                    // "fail", which leads to a null return.
                    string temp = excel.PackageSaveFile(upfile, Server.MapPath(Request.ApplicationPath + "\\uploadFolder")); //上传Excel文件

                    if (temp != "fail")
                    {
                        string strfiles = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" +
                Server.MapPath(Request.ApplicationPath + "\\uploadfolder\\" + temp + "") + "; Extended Properties=Excel 8.0";	//获得Excel数据库连接字符
                        System.Data.OleDb.OleDbConnection oleConn = new System.Data.OleDb.OleDbConnection(strfiles);			//新建Excel对象
                        // Closing brackets in the sheet name are doubled so the name stays inside
                        // the bracket quoting of the query.
                        string sheet = SheetName == null ? SheetName : SheetName.Replace("]", "]]");
                        System.Data.OleDb.OleDbCommand oleComm = new System.Data.OleDb.OleDbCommand("select * from [" + sheet + "]", oleConn); //查询语句指定表名
                        System.Data.OleDb.OleDbDataAdapter oledata = new System.Data.OleDb.OleDbDataAdapter(oleComm);			//放到DataAdapter里，这个类相当于sql在c#语句中的dataadapter类
                        DataSet ds = new DataSet();
                        // Fill opens and closes the connection itself.
                        oledata.Fill(ds);
                        //从DataSet的数据集合中取出数据到一个DataTable结果集中，存储Excel文件的数据内容
                        foreach (System.Data.DataTable dtb in ds.Tables)
                        {
                            // Returns the first table in the DataSet; with none, control falls
                            // through to the null return.
                            return dtb;
                        }
                    }
                    else
                        return null;
                }
                else
                    Response.Write("<script>alert('请选择Excel文件！')</script>");
                return null;
            }
            else
                return null;
        }
        private void SetTdstyle()
        {
            // Clears earlier style entries, including the display:none set elsewhere, before
            // showing the row.
            tbSearchPanel.Style.Clear();
            tbSearchPanel.Style.Add("DISPLAY", "block");
        }
        #endregion
        private void DropInt_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new academy rebinds specialities but not classes, then reloads the records.
            BindDropSpe();
            Init_Data();
            tbSearchPanel.Style.Add("DISPLAY", "none");
        }
    }
}
