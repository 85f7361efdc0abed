<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The teacher's courses or categories (?obj=category): the engine's generic Table insert, update and delete from
    // the posted fields, and the list, which holds the signed-in teacher's rows only.
    DataView rows;

    void Page_Load(object sender, EventArgs e)
    {
        if (UserManager.GetAdminContext() == null) return;
        Ixrivan.Exam.Table table = (Ixrivan.Exam.Table)GetObject.GetObj(Request.QueryString["obj"] == "category" ? "category" : "course");
        Ixrivan.Exam.Context ctx = new Ixrivan.Exam.Context(Request);
        if (Request.Form["insert"] != null) table.InsertData(ctx);
        else if (Request.Form["update"] != null) table.UpdateDataAt(ctx, int.Parse(Request.Form["id"]));
        else if (Request.Form["delete"] != null) table.DeleteDataAt(int.Parse(Request.Form["id"]));
        rows = table.GetData();
    }
</script>
<html>
<head><title>Ixrivan: courses and categories</title></head>
<body>
<% if (rows != null) { %>
<p><a href="Teacher.aspx?obj=course">课程</a> | <a href="Teacher.aspx?obj=category">分类</a> | <a href="Question.aspx">试题</a> |
  <a href="Paper.aspx">试卷</a> | <a href="Flow.aspx">考试</a> | <a href="Scores.aspx">成绩</a></p>
<table id="rows">
<% foreach (DataRowView row in rows) { %>
  <tr><td><%= row["id"] %></td><td><%= Server.HtmlEncode(row["title"].ToString()) %></td><td><%= row["xorder"] %></td></tr>
<% } %>
</table>
<form method="post">
  <p>ID <input name="id" /> 名称 <input name="_title" /> 顺序 <input name="_xorder" value="0" /></p>
  <p><input type="submit" name="insert" value="添加" /> <input type="submit" name="update" value="修改" /> <input type="submit" name="delete" value="删除" /></p>
</form>
<% } %>
</body>
</html>
