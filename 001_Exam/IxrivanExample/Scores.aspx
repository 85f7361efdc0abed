<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The scores of the exams of the signed-in teacher (an administrator sees all): Result.GetData.
    DataView rows;

    void Page_Load(object sender, EventArgs e)
    {
        UserContextExam teacher = UserManager.GetAdminContext();
        if (teacher != null) rows = new Result().GetData("", teacher.UID.ToString());
    }
</script>
<html>
<head><title>Ixrivan: scores</title></head>
<body>
<% if (rows != null) { %>
<p><a href="Teacher.aspx">返回</a></p>
<table id="rows">
<% foreach (DataRowView row in rows) { %>
  <tr><td><%= row["uid"] %></td><td><%= row["name"] %></td><td><%= Server.HtmlEncode(row["title"].ToString()) %></td><td><%= row["score"] %></td><td><%= row["finished"] %></td><td><%= row["tname"] %></td></tr>
<% } %>
</table>
<% } %>
</body>
</html>
