<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The teacher's papers; Paper.aspx?id=N shows paper N's sections and adds one: a fixed section holds the ticked
    // questions (PaperItem.UpdateQuestions), a random one draws, per category, the number entered ("category{id}").
    DataView rows, questions;
    Paper paper;

    void Page_Load(object sender, EventArgs e)
    {
        UserContextExam teacher = UserManager.GetAdminContext();
        if (teacher == null) return;
        Ixrivan.Exam.Context ctx = new Ixrivan.Exam.Context(Request);
        if (Request.QueryString["id"] == null)
        {
            Paper prototype = (Paper)GetObject.GetObj("paper");
            if (Request.Form["insert"] != null) Response.Redirect("Paper.aspx?id=" + prototype.InsertDataReturnID(ctx));
            rows = prototype.GetData("", teacher.UID.ToString());
            return;
        }
        int id = int.Parse(Request.QueryString["id"]);
        if (Request.Form["insert"] != null)
        {
            PaperItem item = (PaperItem)GetObject.GetObj("paperitem");
            ctx.SetParameter("_paperid", id);
            if (Request.Form["_israndom"] != null) ctx.SetParameter("_questions", item.GetRandomCategoryString(ctx));
            int itemID = item.InsertDataReturnID(ctx);
            if (Request.Form["_israndom"] == null)
                GetObject.GetPaper(id).GetPaperItem(itemID).UpdateQuestions(new ArrayList((Request.Form["question"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
        }
        paper = GetObject.GetPaper(id);
        questions = ((Question)GetObject.GetObj("question")).GetData();
    }
</script>
<html>
<head><title>Ixrivan: papers</title></head>
<body>
<p><a href="Teacher.aspx">返回</a></p>
<% if (rows != null) { %>
<table id="rows">
<% foreach (DataRowView row in rows) { %>
  <tr><td><%= row["id"] %></td><td><a href="Paper.aspx?id=<%= row["id"] %>"><%= Server.HtmlEncode(row["title"].ToString()) %></a></td><td><%= row["course"] %></td><td><%= row["name"] %></td></tr>
<% } %>
</table>
<form method="post">
  <p>试卷 <input name="_title" /> 课程ID (0: 所有类型) <input name="_courseid" value="0" /> 时间 <input name="_examtime" value="60" />
    目标正确率 <input name="_destination" value="60" /> 总分 <input name="_pointsystem" value="100" /> 顺序 <input name="_xorder" value="0" />
    显示 <input type="checkbox" name="_visible" checked="checked" /></p>
  <p><input type="submit" name="insert" value="添加" /></p>
</form>
<% } else if (paper != null) { %>
<h3 id="title"><%= Server.HtmlEncode(paper.Title) %></h3>
<table id="items">
<% foreach (PaperItem item in paper.PaperItems) { %>
  <tr><td><%= item.ID %></td><td><%= Server.HtmlEncode(item.Title) %></td><td><%= (int)item.Field %></td><td><%= item.Weight %></td><td><%= item.IsRandom ? "随机" : "固定" %></td><td><%= item.QuestionString %></td></tr>
<% } %>
</table>
<form method="post">
  <p>大题 <input name="_title" /> 题型 <input name="_field" value="2" /> 分值 <input name="_weight" value="10" /> 顺序 <input name="_xorder" value="<%= paper.PaperItems.Count + 1 %>" />
    说明 <input name="_description" /> 随机 <input type="checkbox" name="_israndom" /></p>
  <p>固定试题: <% foreach (DataRowView row in questions) { %><input type="checkbox" name="question" value="<%= row["id"] %>" /><%= row["id"] %> <% } %></p>
  <p>随机题数: <%= ((PaperItem)GetObject.GetObj("paperitem")).GetRandomCategoryHTML() %></p>
  <p><input type="submit" name="insert" value="添加" /></p>
</form>
<% } %>
</body>
</html>
