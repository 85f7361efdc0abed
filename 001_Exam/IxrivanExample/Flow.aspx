<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The teacher's exams (flows): a new one is inserted from the posted fields and gets the ticked papers, in order
    // (ExamFlow.UpdateFlowItems). A student takes the first open exam, by order.
    DataView rows, papers;

    void Page_Load(object sender, EventArgs e)
    {
        UserContextExam teacher = UserManager.GetAdminContext();
        if (teacher == null) return;
        ExamFlow flow = (ExamFlow)GetObject.GetObj("examflow");
        if (Request.Form["insert"] != null)
        {
            int id = flow.InsertDataReturnID(new Ixrivan.Exam.Context(Request));
            ArrayList paperIDs = new ArrayList();
            foreach (string paperID in (Request.Form["paper"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) paperIDs.Add(int.Parse(paperID));
            GetObject.GetExamFlow(id).UpdateFlowItems(paperIDs);
        }
        rows = flow.GetData(teacher.UID.ToString());
        papers = ((Paper)GetObject.GetObj("paper")).GetData("", teacher.UID.ToString());
    }

    string Papers(int flowID)
    {
        StringBuilder text = new StringBuilder();
        foreach (DataRowView row in GetObject.GetExamFlow(flowID).GetFlowItemsData()) text.Append(Server.HtmlEncode(row["Title"].ToString())).Append(' ');
        return text.ToString();
    }
</script>
<html>
<head><title>Ixrivan: exams</title></head>
<body>
<% if (rows != null) { %>
<p><a href="Teacher.aspx">返回</a></p>
<table id="rows">
<% foreach (DataRowView row in rows) { %>
  <tr><td><%= row["id"] %></td><td><%= Server.HtmlEncode(row["title"].ToString()) %></td><td><%= (bool)row["state"] ? "开放" : "关闭" %></td><td><%= row["examversion"] %></td><td><%= Papers((int)row["id"]) %></td></tr>
<% } %>
</table>
<form method="post">
  <p>考试 <input name="_title" /> 开放 <input type="checkbox" name="_state" checked="checked" /> 顺序 <input name="_xorder" value="0" />
    版本 <input name="_examversion" value="1" /> 及格分 <input name="_passscore" value="60" /></p>
  <p>考试原因 <input name="_examreason" /> 考试规则 <input name="_examrule" /> 提示 <input name="_msginfo" /> 显示提示 <input type="checkbox" name="_showmsg" /></p>
  <p>试卷: <% foreach (DataRowView row in papers) { %><input type="checkbox" name="paper" value="<%= row["id"] %>" /><%= Server.HtmlEncode(row["title"].ToString()) %> <% } %></p>
  <p><input type="submit" name="insert" value="添加" /></p>
</form>
<% } %>
</body>
</html>
