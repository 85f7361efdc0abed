<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
// The student's home: checks the sign-in cookies, shows the last score, links to the papers, the self test and the teachers' pages.
DataTable Rows(string sql, string p)
{
    var a = new System.Data.SqlClient.SqlDataAdapter(sql, "server=localhost;uid=sa;pwd=;database=Exam");
    a.SelectCommand.Parameters.AddWithValue("@p", p);
    var t = new DataTable(); a.Fill(t); return t;
}
DataTable Papers, Teachers; DataRow Me;
void Page_Load(object s, EventArgs e)
{
    string nm = Request.Cookies["Nm"]?.Value;
    if (!new Exam.UserCK("考生", nm, Request.Cookies["Pwd"]?.Value).LogCK()) Response.Redirect("Login.aspx");
    Me = Rows("select * from 考生 where id=@p", nm).Rows[0];
    Papers = Rows("select 试卷ID,试卷名 from 考卷表", "");
    Teachers = Rows("select id,姓名 from 导师 where 审核='1'", "");
}
</script>
<html>
<head><title>考生</title></head>
<body>
<h3><%= Server.HtmlEncode(Me["姓名"].ToString()) %></h3>
<% if (Session["分数"] != null) { %><p>上次得分: <%= Session["分数"] %></p><% } %>
<ul><% foreach (DataRow r in Papers.Rows) { %><li><a href="Question.aspx?ID=<%= r[0] %>"><%= Server.HtmlEncode(r[1].ToString()) %></a></li><% } %></ul>
<a href="SelfTest.aspx?cl=<%= Server.UrlEncode("全部") %>&zy=<%= Server.UrlEncode(Me["专业"].ToString()) %>&lv=1&sl=5&ms=5&ip=5&tf=5">自测</a>
<ul><% foreach (DataRow r in Teachers.Rows) { %><li><a href="Status.aspx?id=<%= r[0] %>">给<%= Server.HtmlEncode(r[1].ToString()) %>留言</a></li><% } %></ul>
</body>
</html>
