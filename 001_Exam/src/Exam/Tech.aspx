<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
// The teacher's home: checks the sign-in cookies, keeps the teacher's name and course for AddQ, lists the teacher's papers.
DataTable Rows(string sql, string p)
{
    var a = new System.Data.SqlClient.SqlDataAdapter(sql, "server=localhost;uid=sa;pwd=;database=Exam");
    a.SelectCommand.Parameters.AddWithValue("@p", p);
    var t = new DataTable(); a.Fill(t); return t;
}
DataTable Papers;
void Page_Load(object s, EventArgs e)
{
    string nm = Request.Cookies["Nm"]?.Value;
    if (!new Exam.UserCK("导师", nm, Request.Cookies["Pwd"]?.Value).LogCK()) Response.Redirect("Login.aspx");
    DataRow me = Rows("select * from 导师 where id=@p", nm).Rows[0];
    Session["导师名"] = me["姓名"].ToString(); Session["课程一"] = me["课程一"].ToString();
    Papers = Rows("select 试卷ID,试卷名 from 考卷表 where 组卷人=@p", me["姓名"].ToString());
}
</script>
<html>
<head><title>导师</title></head>
<body>
<h3><%= Server.HtmlEncode((string)Session["导师名"]) %></h3>
<a href="AddQ.aspx">组卷</a>
<ul><% foreach (DataRow r in Papers.Rows) { %><li><a href="TechQ.aspx?Id=<%= r[0] %>"><%= Server.HtmlEncode(r[1].ToString()) %></a></li><% } %></ul>
</body>
</html>
