/*
 * Gives the exam web pages their database and control helpers. Statements and lookups go through
 * SqlHelper with the conn_Default connection string, while paged lists fill a DataSet directly so
 * that only the pager's current page is bound. Dropdowns, repeaters and grids are bound from
 * queries or in-memory lists, and Detail copies the first row of a query into text controls. Ids
 * that arrive from the page are turned into integers first, so a non-numeric id becomes 0.
 * GetExamKep registers a student in Online, and DelOnline removes that registration.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.ApplicationBlocks.Data;
using WelroVex;

namespace Exam
{
	/// <summary>
	/// 页面公用的数据库与控件操作（连接串为 appSettings 的 conn_Default）。
	/// </summary>
	public class Config
	{
		/// <summary>试用版允许注册的学生人数。</summary>
		private const int TrialStudents = 50;

		private static string ConnStr
		{
			get { return ConfigurationManager.AppSettings["conn_Default"]; }
		}

		#region 执行SQL
		/// <summary>执行一条文本命令。</summary>
		public void RunSql(string sql)
		{
			// Runs the text as one plain command, so any values must already be written into it.
			SqlHelper.ExecuteNonQuery(ConnStr, CommandType.Text, sql);
		}

		/// <summary>执行带参数的文本命令。</summary>
		public void RunProc(string sql, SqlParameter[] prams)
		{
			// Despite its name, this runs a text command with the given parameters, not a stored
			// procedure.
			SqlHelper.ExecuteNonQuery(ConnStr, CommandType.Text, sql, prams);
		}

		public SqlParameter MakeParam(string name, string value)
		{
			// A null string is sent as DBNull.Value, so the parameter reaches the database as SQL
			// NULL.
			return new SqlParameter(name, (object)value ?? DBNull.Value);
		}

		/// <summary>select count(*) from 参数（"表 where 条件"，条件中的值可由 prams 给出）。</summary>
		public int GetRsCount(string fromWhere, params SqlParameter[] prams)
		{
			// The argument is pasted after "select count(*) from ", so it must begin with a table
			// name: "Person where Limit_Id=3" counts the students.
			return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnStr, CommandType.Text, "select count(*) from " + fromWhere, prams));
		}

		private static DataTable Table(string sql, params SqlParameter[] prams)
		{
			// Only the first result set is returned, so a batch with several selects loses the
			// rest.
			return SqlHelper.ExecuteDataset(ConnStr, CommandType.Text, sql, prams).Tables[0];
		}

		private static string Scalar(string sql, params SqlParameter[] prams)
		{
			object o = SqlHelper.ExecuteScalar(ConnStr, CommandType.Text, sql, prams);
			// No row and a NULL value both give "", so callers cannot tell the two apart.
			return o == null || o == DBNull.Value ? "" : o.ToString();
		}

		/// <summary>页面传来的编号；不是数字时为 0。</summary>
		private static int Id(string s)
		{
			int id;
			// TryParse leaves 0 on failure, so null, "" or "abc" give 0, while "12" gives 12.
			int.TryParse(s, out id);
			return id;
		}

		private static int Count(string sql, params SqlParameter[] prams)
		{
			return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnStr, CommandType.Text, sql, prams));
		}
		#endregion

		#region 提示与控件样式
		public void Alert(string msg, Page page)
		{
			// Both overloads register under the same type and the key "alert". ASP.NET keeps only
			// the first script registered under a type and key, so a page response shows at most
			// one of these alerts.
			page.ClientScript.RegisterStartupScript(typeof(Config), "alert", "<script>alert('" + Js(msg) + "');</script>");
		}

		/// <summary>提示后把焦点放到指定控件上。</summary>
		public void Alert(string ctrlId, string msg, Page page)
		{
			Control c = page.FindControl(ctrlId);
			// ClientID is used because the id rendered in the browser can differ from the server
			// id inside naming containers. When the control is not found, no focus script is
			// added.
			string focus = c == null ? "" : "var o=document.getElementById('" + c.ClientID + "');if(o)o.focus();";
			page.ClientScript.RegisterStartupScript(typeof(Config), "alert", "<script>alert('" + Js(msg) + "');" + focus + "</script>");
		}

		private static string Js(string s)
		{
			// Backslashes are doubled first, so the backslashes added before quotes are not
			// doubled again. CR is dropped and LF is escaped, so the message stays one valid
			// single-quoted JavaScript string.
			return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
		}

		public void CtrlAttributes(Control[] ctrls, string cssClass)
		{
			foreach (Control c in ctrls)
			{
				// Controls of neither kind are left unchanged.
				if (c is WebControl) ((WebControl)c).CssClass = cssClass;
				else if (c is HtmlControl) ((HtmlControl)c).Attributes["class"] = cssClass;
			}
		}
		#endregion

		#region 绑定控件
		/// <summary>用查询结果填充下拉框。</summary>
		public void BindCtrl(string valueField, string textField, string sql, DropDownList ddl)
		{
			ddl.DataSource = Table(sql);
			ddl.DataValueField = valueField;
			ddl.DataTextField = textField;
			// The value and text fields are set before DataBind, which reads them to build the
			// items.
			ddl.DataBind();
		}

		/// <summary>用逗号分隔的值与文字填充下拉框，如 ("0,1","女,男")。</summary>
		public void BindCtrl(string values, string texts, DropDownList ddl)
		{
			// Values and texts pair up by position. A value with no text shows itself, and surplus
			// texts are ignored, so ("0,1,2","F,M") gives F/0, M/1 and 2/2.
			string[] v = values.Split(','), t = texts.Split(',');
			ddl.Items.Clear();
			for (int i = 0; i < v.Length; i++)
				ddl.Items.Add(new ListItem(i < t.Length ? t[i] : v[i], v[i]));
		}

		public void BindCtrl(string sql, Repeater rpt)
		{
			rpt.DataSource = Table(sql);
			rpt.DataBind();
		}

		/// <summary>分页绑定：记录数取自 select count(*) from 第一个参数，数据为 sql 结果中 pager 当前页的部分。</summary>
		public void BindCtrl(string countFromWhere, string sql, Repeater rpt, AspNetPager pager)
		{
			// RecordCount is set first so the pager knows the page count before BindPage reads its
			// current page.
			pager.RecordCount = GetRsCount(countFromWhere);
			BindPage(sql, rpt, pager);
		}

		/// <summary>某科目的考试，分页。</summary>
		public void BindCtrl2(string subjectId, Repeater rpt, AspNetPager pager)
		{
			int id = Id(subjectId);
			// Separate parameter objects are built for the count query and for the page query.
			pager.RecordCount = Count("select count(*) from Exam where Subject_id=@Subject_id", new SqlParameter("@Subject_id", id));
			BindPage("select Exam.*,Paper.Paper_name,Subject.name as Subject_name from Exam,Paper,Subject where Exam.Paper_id=Paper.Paper_id"
				+ " and Exam.Subject_id=Subject.Subject_Id and Exam.Subject_id=@Subject_id order by Exam_id desc", rpt, pager, new SqlParameter("@Subject_id", id));
		}

		private void BindPage(string sql, Repeater rpt, AspNetPager pager, params SqlParameter[] prams)
		{
			// Pages are numbered from 1, so PageSize 10 on page 3 starts at row 20. Max stops a
			// page index of 0 from giving a negative start.
			int start = Math.Max(0, pager.PageSize * (pager.CurrentPageIndex - 1));
			using (SqlConnection cn = new SqlConnection(ConnStr))
			using (SqlCommand cmd = new SqlCommand(sql, cn))
			{
				cmd.Parameters.AddRange(prams);
				DataSet ds = new DataSet();
				// This Fill overload reads the result from its start and keeps only PageSize rows
				// from the start row on, so the query's order by decides what each page shows.
				new SqlDataAdapter(cmd).Fill(ds, start, pager.PageSize, "page");
				rpt.DataSource = ds.Tables["page"];
				rpt.DataBind();
			}
		}

		/// <summary>把内存中的列表按 pager 当前页绑定到表格。</summary>
		public void BindCtrl3(ArrayList list, DataGrid grid, AspNetPager pager)
		{
			pager.RecordCount = list.Count;
			int start = Math.Max(0, pager.PageSize * (pager.CurrentPageIndex - 1));
			// With 25 items and PageSize 10, page 3 binds items 20–24. Page 4 would start at 30,
			// past the end, so the whole list is bound instead.
			grid.DataSource = start < list.Count ? list.GetRange(start, Math.Min(pager.PageSize, list.Count - start)) : list;
			grid.DataBind();
		}

		/// <summary>绑定下拉框并选中 selected。</summary>
		public void SelCtrl(string selected, string valueField, string textField, string sql, DropDownList ddl)
		{
			BindCtrl(valueField, textField, sql, ddl);
			// Binding replaces the items first, so the selection is made on the fresh list.
			SelCtrl(selected, ddl);
		}

		/// <summary>选中值为 value 的项（没有该项时不变）。</summary>
		public void SelCtrl(string value, DropDownList ddl)
		{
			// A null value is looked up as "". ClearSelection comes first because a DropDownList
			// may not render with more than one item selected.
			ListItem item = ddl.Items.FindByValue(value ?? "");
			if (item == null) return;
			ddl.ClearSelection();
			item.Selected = true;
		}

		/// <summary>把查询首行的列 cols[i] 填进控件 ctrls[i]，列 keyCols[j] 的值放进 keyVals[j]，也写回 keyCols[j]。</summary>
		public void Detail(string[] cols, Control[] ctrls, string[] keyCols, ref string[] keyVals, string sql)
		{
			DataTable t = Table(sql);
			// When the query returns no row, the controls and keyVals are left untouched.
			if (t.Rows.Count == 0) return;
			DataRow row = t.Rows[0];
			for (int i = 0; i < ctrls.Length && i < cols.Length; i++)
			{
				ITextControl c = ctrls[i] as ITextControl;
				// Controls without ITextControl are skipped, and the pairing runs only as far as
				// the shorter of cols and ctrls.
				if (c != null) c.Text = row[cols[i]].ToString();
			}
			// keyVals is replaced when it is null or too short, and the caller sees the new array
			// through ref.
			if (keyVals == null || keyVals.Length < keyCols.Length) keyVals = new string[keyCols.Length];
			// After the call keyCols holds values, not column names: {"Person_Id"} becomes {"17"}
			// when the row's Person_Id is 17.
			for (int j = 0; j < keyCols.Length; j++)
				keyCols[j] = keyVals[j] = row[keyCols[j]].ToString();
		}

		public void Detail(string[] cols, Control[] ctrls, string sql)
		{
			string[] none = new string[0];
			// One empty array serves as both keys and values, so neither the key loop nor the
			// reallocation runs.
			Detail(cols, ctrls, none, ref none, sql);
		}
		#endregion

		#region 人员
		public string GetPersonId(string userId)
		{
			// The user id goes in as a string without conversion, and an unknown user gives "".
			return Scalar("select Person_Id from Person where User_Id=@User_Id", new SqlParameter("@User_Id", userId));
		}

		private static string PersonField(string field, string personId)
		{
			int id = Id(personId);
			// The field name is written into the select list, so it must be a Person column, while
			// the id goes in as a parameter.
			return Scalar("select " + field + " from Person where Person_Id=@Person_Id", new SqlParameter("@Person_Id", id));
		}

		public string GetClassId(string personId)
		{
			return PersonField("class", personId);
		}

		public string GetStuSexBySid(string personId)
		{
			return PersonField("Sex", personId);
		}

		public string GetStuIntroductionBySid(string personId)
		{
			return PersonField("Introduction", personId);
		}

		/// <summary>密码与用户名相同时为 false。</summary>
		public bool ValidatePwd(string userId, string pwd)
		{
			// Only compares the two strings, ordinally and case-sensitively: ("admin","admin") is
			// false and ("admin","Admin") is true.
			return userId != pwd;
		}

		/// <summary>试用版的学生人数限制：n 为 1 时问能否再添加一名学生，否则问已注册的学生能否进入。</summary>
		public bool PaperInto(int n)
		{
			int students = Count("select count(*) from Person where Limit_Id=3");
			// Rows with Limit_Id 3 are counted as students. With 49 students, n = 1 allows one
			// more. With 50, n = 1 refuses while any other n still allows entry, and with 51 both
			// are refused.
			return n == 1 ? students < TrialStudents : students <= TrialStudents;
		}

		/// <summary>学生还有未交卷的考试时为 true。</summary>
		public bool GetExambyPersonId(string personId)
		{
			int id = Id(personId);
			// Only rows whose Exam_key is 0 are counted.
			return Count("select count(*) from Examstu where Person_id=@Person_id and Exam_key=0", new SqlParameter("@Person_id", id)) > 0;
		}

		public void DelPerson(string personId)
		{
			int id = Id(personId);
			// A non-numeric id becomes 0, so it deletes only a person whose Person_Id is 0, if
			// there is one.
			RunProc("delete from Person where Person_Id=@Person_Id", new SqlParameter[] { new SqlParameter("@Person_Id", id) });
		}

		/// <summary>科目已被试题、试卷或考试使用时为 true（不能删除）。</summary>
		public bool DelSubjectBySub_Id(string subjectId)
		{
			int id = Id(subjectId);
			// The three counts are summed in one query that uses the single parameter @id three
			// times.
			return Count("select (select count(*) from Question where Subject_Id=@id)+(select count(*) from Paper where Subject_id=@id)"
				+ "+(select count(*) from Exam where Subject_id=@id)", new SqlParameter("@id", id)) > 0;
		}
		#endregion

		#region 考试状态
		/// <summary>用该试卷的考试的时间判断：0 正在进行，1 还没开始，2 已经结束。</summary>
		public int LoginOpinion(string paperId)
		{
			int id = Id(paperId);
			SqlParameter[] p = { new SqlParameter("@Paper_id", id), new SqlParameter("@Now", DateTime.Now) };
			// between includes both ends, so an exam that starts or ends at this moment counts as
			// running.
			if (Count("select count(*) from Exam where Paper_id=@Paper_id and @Now between Exam_start_time and Exam_End_time", p) > 0) return 0;
			p = new SqlParameter[] { new SqlParameter("@Paper_id", id), new SqlParameter("@Now", DateTime.Now) };
			// With no running or future exam, including when the paper has no exam at all, the
			// answer is 2. Fresh parameters carry a fresh DateTime.Now.
			return Count("select count(*) from Exam where Paper_id=@Paper_id and Exam_start_time>@Now", p) > 0 ? 1 : 2;
		}

		/// <summary>学生能否进入考试：未交卷且不在考试中时登记为在考，返回 true。</summary>
		public bool GetExamKep(global::Exam.Modules.DAL.ExamstuInfo info)
		{
			int person = Id(info.Person_id), exam = info.Exam_id;
			// Entry is refused when the student has no unsubmitted row for this exam, or already
			// has any Online row, whether for this exam or another.
			if (Count("select count(*) from Examstu where Person_id=@p and Exam_id=@e and Exam_key=0", new SqlParameter("@p", person), new SqlParameter("@e", exam)) == 0
				|| Count("select count(*) from Online where Person_id=@p", new SqlParameter("@p", person)) > 0)
				return false;
			// This Online row makes a second entry fail until DelOnline removes it.
			RunProc("insert into Online(Person_id,Exam_id) values(@p,@e)", new SqlParameter[] { new SqlParameter("@p", person), new SqlParameter("@e", exam) });
			return true;
		}

		/// <summary>学生离开考试页面：删除在考登记。</summary>
		public void DelOnline(string personId)
		{
			int id = Id(personId);
			// Removes every Online row of the person, whichever exam the row names.
			RunProc("delete from Online where Person_id=@p", new SqlParameter[] { new SqlParameter("@p", id) });
		}
		#endregion
	}
}
