/*
 * Manages exam papers from one page in three modes chosen by the query string: an add form
 * (addpaper), an edit form for one paper (paperid), or a grid of the papers for the subject picked
 * in Subject_Id. DataGrid1Binding fetches the whole list from PaperDAL, and pagerBind cuts out the
 * slice for the AspNetPager's current page. Row commands pass control to other pages by redirect,
 * carrying the paper id, page number and subject so those pages can return to the same view.
 * Deletion consults AdminExamDAL first and removes the paper's questions before the paper itself.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;
using WelroVex;




namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_Paper 的摘要说明。
	/// </summary>
	public class admin_Paper : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnClear;
		protected System.Web.UI.WebControls.Button btnEdit;
		protected System.Web.UI.WebControls.RadioButtonList rbPaperQuestion;
		protected System.Web.UI.WebControls.Label lblPaperQuestion;
		protected System.Web.UI.WebControls.Label PaperID;
		protected System.Web.UI.WebControls.Button btn_Paper_Add;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.DropDownList Subject_Id;
		protected System.Web.UI.WebControls.Label lbl_Message;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Button btnReturn;
		protected System.Web.UI.WebControls.Panel OnePanel;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblNext;
		protected System.Web.UI.WebControls.Label lblinfo;
		protected System.Web.UI.WebControls.DropDownList ddlSubject;
		protected System.Web.UI.WebControls.TextBox txtFounder;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.TextBox txtPapertime;
		protected WelroVex.AspNetPager pager;
		protected System.Web.UI.WebControls.TextBox txtPaperName;
		protected System.Web.UI.WebControls.Label error;

		/// <summary>
		/// Data-access objects created once per page instance, so once per request; every handler
		/// below shares them.
		/// </summary>
		SubjectDAL sDAL = new SubjectDAL();
		PaperDAL pDAL = new PaperDAL();
		PaperQuestionDAL pqDAL = new PaperQuestionDAL();
		AdminExamDAL aeDAL = new AdminExamDAL();
		StuScoreDAL _StuScoreDAL = new StuScoreDAL();


		#region 页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                // addpaper is checked before paperid, and with neither present the page shows the
                // list.
                if (Request.QueryString["addpaper"] != null)//添加试卷
                {

                    Panel1.Visible = true;
                    OnePanel.Visible = true;
                    Panel2.Visible = false;
                    btnEdit.Visible =false;
                    btn_Paper_Add.Visible =false;
                    // ddlSubjectId fills the form's subject list (ddlSubject), while ddlSubject_Id
                    // fills the Subject_Id filter above the grid.
                    ddlSubjectId();
                    ShowNavigation();
                }
                else if (Request.QueryString["paperid"] != null)//修改试卷
                {
                    // Edit sets ddlSubject.SelectedValue while that list is still empty; the list
                    // keeps the value and applies it when ddlSubjectId binds on the next line.
                    Edit(Request.QueryString["paperid"].Trim());
                    ddlSubjectId();
                }
                else
                {
                    // Subject_Id must be filled before DataGrid1Binding, which reads its selected
                    // value as the filter.
                    ddlSubject_Id();
                    ddlSubjectId();
                    DataGrid1Binding();
                    if (Request.QueryString["pageid"] != null)//返回当天的翻页
                    {
                        // A returning page number is applied after the first bind, so the grid is
                        // bound again to show that page.
                        pager.CurrentPageIndex = Convert.ToInt32(Request.QueryString["pageid"].Trim());
                        DataGrid1Binding();

                    }
                    if (Request.QueryString["Subject_Id"] != null)//返回上次的课程搜索
                    {
                        // A subject value that is not in the non-empty Subject_Id list makes the
                        // SelectedValue setter throw.
                        Subject_Id.SelectedValue = Request.QueryString["Subject_Id"].Trim();
                        DataGrid1Binding();
                    }

                    if (Request.QueryString["err"] != null)
                    {
                        error.Visible = true;
                        // The message comes from the query string, so it is HTML-encoded before
                        // display.
                        error.Text = "*" + Server.HtmlEncode(Request.QueryString["err"].Trim()); ;
                    }
                    Panel1.Visible = false;
                    OnePanel.Visible = false;
                    Label3.Visible = false;
                }
			}
			else
			{
				// On every postback the grid is rebound from the current Subject_Id selection
				// before control events run; handlers that change the page or filter bind again
				// afterwards.
				DataGrid1Binding();
			}		
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            btnClear.Click += new System.EventHandler(this.btnClear_Click);
            btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            Subject_Id.SelectedIndexChanged += new System.EventHandler(this.Subject_Id_SelectedIndexChanged);
            DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
            DataGrid1.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_CancelCommand);
            DataGrid1.PreRender += new System.EventHandler(this.DataGrid1_PreRender);
            DataGrid1.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_EditCommand);
            DataGrid1.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_DeleteCommand);
            DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
            DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
            pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
            this.btn_Paper_Add.Click += new System.EventHandler(this.btn_Paper_Add_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion 

		#region 绑定数据
        /// <summary>
        /// Both binders load the full subject list with an empty filter argument; only the target
        /// drop-down differs.
        /// </summary>
        private void ddlSubject_Id()
        {
            ArrayList ilist = sDAL.GetSubjectInfo("");
            Subject_Id.DataSource = ilist;
            Subject_Id.DataTextField = "Name";
            Subject_Id.DataValueField = "Subject_Id";
            Subject_Id.DataBind();
        }
        private void ddlSubjectId()
        {
            ArrayList ilist = sDAL.GetSubjectInfo("");
            ddlSubject.DataSource = ilist;
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataValueField = "Subject_Id";
            ddlSubject.DataBind();
        }
		#endregion

		#region Other
        /// <summary>
        /// Hides the error label; handlers call it first so a message carried in by a redirect
        /// disappears after any action.
        /// </summary>
        private void err()
        {
            error.Visible = false;
        }
        /// <summary>
        /// Switches from the list view to the add form, showing the question-type radio list whose
        /// value btnAdd_Click passes on.
        /// </summary>
        private void btn_Paper_Add_Click(object sender, System.EventArgs e)
        {
            btnEdit.Visible = false;
            btnReturn.Visible = true;
            Panel1.Visible = true;
            btnAdd.Visible = true;
            lblPaperQuestion.Visible = true;
            rbPaperQuestion.Visible = true;
            Panel2.Visible = false;
            btn_Paper_Add.Visible = false;
            Panel1.Visible = true;
            ShowNavigation();
            err();

        }
        private void ShowNavigation()
        {
            lblNext.Text = "第一步";
            lblinfo.Text = "题写试题信息";
            Label3.Visible = true;
            lblinfo.Visible = true;
            lblNext.Visible = true;
        }
        /// <summary>
        /// Saves the new paper, then redirects to PaperQuestion.aspx with the id returned by
        /// insertPaperInfo, the selected rbPaperQuestion value as name, and the subject, so
        /// questions are added next.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            PaperInfo paper = new PaperInfo();
            btnEdit.Visible = false;

            paper.Paper_name = pDAL.InputText(txtPaperName.Text.Trim());
            paper.Paper_time = pDAL.InputText(txtPapertime.Text.Trim());
            paper.Subject_Id = ddlSubject.SelectedItem.Value.Trim();
            paper.founder = pDAL.InputText(txtFounder.Text.Trim());

            string ID;
            int ID1 = pDAL.insertPaperInfo(paper);
            ID = ID1.ToString();

            Panel1.Visible = false;

            err();
            Response.Redirect("PaperQuestion.aspx?id=" + ID + "&name=" + rbPaperQuestion.SelectedValue.Trim()+"&Subject_Id="+paper.Subject_Id+"");
        }
        private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            err();
            #region 翻页
            // When the row being deleted is the only one on a page other than the first, the
            // grid's page index steps back one so it does not point past the end.
            if (DataGrid1.Items.Count == 1 && DataGrid1.CurrentPageIndex != 0)
            {
                DataGrid1.CurrentPageIndex = DataGrid1.CurrentPageIndex - 1;
            }
            #endregion

            // DataKeys holds each bound row's key in item order; the key must parse as an integer
            // or Convert throws.
            int id = Convert.ToInt32(DataGrid1.DataKeys[e.Item.ItemIndex].ToString());

            // Deletion goes ahead only when CheckPaperUsed returns true, and the questions are
            // removed before the paper row.
            if (aeDAL.CheckPaperUsed(id.ToString()))
            {
                pqDAL.DeleteAllPaperQuestionInfo(id.ToString());
                pDAL.DeletePaperInfo(id.ToString());
            }
            else
            {
                Response.Write("<script>alert('试卷已使用不能删除');</script>");
            }

            DataGrid1Binding();
        }

        //绑定数据到DataGrid
        private void DataGrid1Binding()
        {
            // The filter is read at call time, so callers that change Subject_Id or the pager must
            // call this afterwards.
            string Subject_Id1 = Subject_Id.SelectedValue.Trim();

            ArrayList ilist = pDAL.GetPaperInfoBySubjectID(Subject_Id1);

            DataGrid1.DataSource = pagerBind(ilist, pager);
            DataGrid1.DataBind();
        }
        /// <summary>
        /// Sets RecordCount so the pager can compute PageCount, then copies one page from the full
        /// list for a 1-based CurrentPageIndex. Example: 25 papers, PageSize 10, page 3 gives
        /// intStart 20 and copies items 20 to 24.
        /// </summary>
        private ArrayList pagerBind(ArrayList List, AspNetPager pager)
        {

            pager.RecordCount = List.Count;


            //计算开始索引
            int intStart = pager.PageSize * (pager.CurrentPageIndex - 1);
            // A page index of 0 or less would give a negative start, so the start is clamped to
            // the first item.
            if (intStart < 0)
            {
                intStart = 0;
            }
            ArrayList cilist = new ArrayList();
            // When the start lies at or past the end, including an empty list, the whole list is
            // returned as it is and the info text is not updated.
            if (List.Count > intStart)
            {

                //剩余数量
                int intRemainder = List.Count - intStart;

                int Begin = intStart;
                for (int i = 0; i < intRemainder; i++)
                {
                    // Stops after PageSize items so at most one page is copied.
                    if (i >= pager.PageSize)
                    {
                        break;
                    }

                    cilist.Add(List[Begin]);
                    Begin++;
                }

                // Built after RecordCount is set, since PageCount is derived from it.
                pager.CustomInfoText = "记录总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

                return cilist;
            }
            else
            {
                return List;
            }
        }
        private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            err();
            DataGrid1Binding();
        }
        private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {

        }
        /// <summary>
        /// Loads one paper into the shared form for editing; if no paper matches, only the control
        /// visibility set above has changed.
        /// </summary>
        private void Edit(string paperid)
        {
            err();
            lblPaperQuestion.Visible = false;
            rbPaperQuestion.Visible = false;
            btnEdit.Visible = true;
            Panel1.Visible = true;
            btnAdd.Visible = false;
            btnReturn.Visible = true;

            string papID = paperid;
            ArrayList ilist = pDAL.GetPaperInfoByID(papID);
            if (ilist == null || ilist.Count == 0)
            {
                return;
            }
            // Only the first returned row is used.
            PaperInfo paper = (PaperInfo)ilist[0];

            txtPaperName.Text = paper.Paper_name;
            txtPapertime.Text = paper.Paper_time;
            txtFounder.Text = paper.founder;
            ddlSubject.SelectedValue = paper.Subject_Id;
            // The id is kept in a label so btnEdit_Click can send it back with the update.
            PaperID.Text = paper.Paper_id;
            Panel2.Visible = false;
            btn_Paper_Add.Visible = false;
            OnePanel.Visible = false;
            btnReturn.Visible = false;
        }
        /// <summary>
        /// Writes the form back over the paper whose id Edit stored in PaperID, then emits script
        /// that sets returnValue and closes the browser window.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            err();
            PaperInfo paper = new PaperInfo();
            paper.Paper_name = pDAL.InputText(txtPaperName.Text.Trim());
            paper.Paper_time = pDAL.InputText(txtPapertime.Text.Trim());
            paper.Subject_Id = ddlSubject.SelectedItem.Value.Trim();
            paper.founder = pDAL.InputText(txtFounder.Text.Trim());
            paper.Paper_id = PaperID.Text.Trim();
            pDAL.UpdatePaperInfo(paper);
            Response.Write("<script>returnValue='1';window.close();</script>");
        }
        private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            err();
            string page = pager.CurrentPageIndex.ToString();
            // Cells[9] must hold the paper id; ItemDataBound reads the same cell, so both depend
            // on the grid's column order.
            string papID = ((TableRow)DataGrid1.SelectedItem).Cells[9].Text;
            // Questions can be added only when IsStubyPaperId returns true; the current page
            // travels as pageid so the list can be reopened on it.
            if (_StuScoreDAL.IsStubyPaperId(papID))
            {
                Response.Redirect("PaperQuestion.aspx?id=" + papID + "&name=1&pageid=" + page + "");
            }
            else
            {
                Response.Write("<script>alert('试卷已使用，不能添加试题');</script>");
            }

        }
        /// <summary>
        /// The grid's Cancel command serves as a link to PaperQuestionEdit.aspx, carrying the row
        /// key, the pager page and the subject filter that Page_Load reads back on return.
        /// </summary>
        private void DataGrid1_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            err();
            int id = pager.CurrentPageIndex;
            string page = id.ToString();

            int id1 = Convert.ToInt32(DataGrid1.DataKeys[e.Item.ItemIndex].ToString());
            string str = "?id=" + id1.ToString() + "&pageid=" + page.ToString() + "&Subject_Id=" + Subject_Id.SelectedValue + "";

            Response.Redirect("PaperQuestionEdit.aspx" + str + "");
        }

        private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {

        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            Clear();
        }
        private void Clear()
        {
            txtPaperName.Text = "";
            txtFounder.Text = "";
            txtPapertime.Text = "";
           
        }

        private void btnReturn_Click(object sender, System.EventArgs e)
        {
            err();
            Clear();
            Panel1.Visible = false;
            Panel2.Visible = true;
            btn_Paper_Add.Visible = true;
           
        }
        /// <summary>
        /// Runs after binding, so it styles the final rows: items alternate Row0 and Row1 starting
        /// with Row0 (items 0, 1, 2 get Row0, Row1, Row0); hovering sets SelRow and leaving
        /// restores the row's own class.
        /// </summary>
        private void DataGrid1_PreRender(object sender, System.EventArgs e)
        {
            int itemIndex = 1;
            for (int i = 0; i < DataGrid1.Items.Count; i++)
            {
                if (itemIndex % 2 == 1)
                {
                    DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    DataGrid1.Items[i].CssClass = "Row0";
                    DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else
                {
                    DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    DataGrid1.Items[i].CssClass = "Row1";
                    DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                itemIndex++;
            }
        }
        private void DataGrid1_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {

        }

        /// <summary>
        /// Page_Load already bound the old page on this postback, so the grid is bound again once
        /// the new index is set.
        /// </summary>
        private void pager_PageChanged(object src, PageChangedEventArgs e)
        {
            err();
            pager.CurrentPageIndex = e.NewPageIndex;

            DataGrid1Binding();
        }
        /// <summary>
        /// Points each row's LinkButton1 at this page in edit mode for that row's paper id; items
        /// without the button are skipped by the null check.
        /// </summary>
        private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            LinkButton btn = (LinkButton)e.Item.FindControl("LinkButton1");
            string papID = ((TableRow)(e.Item)).Cells[9].Text;

           string url = "admin_Paper.aspx?paperid=" + papID;
           if (btn != null)
           {
               btn.Attributes.Add("onclick", "EideQuestion('" + url + "');");
           }
           
            
        }
		#endregion

	}
}
