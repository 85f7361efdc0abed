<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The teacher's questions: a new one is inserted from the posted fields, then its options (option1..option4), then
    // Question.UpdateData saves it again with its answer: the ids of the ticked options ("correct" holds their numbers),
    // True/False ("answer"), or the [answer]..[/answer] blanks of the title. The list shows each with its answer.
    DataView rows, courses, categories;

    void Page_Load(object sender, EventArgs e)
    {
        if (UserManager.GetAdminContext() == null) return;
        Question question = (Question)GetObject.GetObj("question");
        if (Request.Form["insert"] != null) Insert(question);
        rows = question.GetData();
        courses = ((Course)GetObject.GetObj("course")).GetData();
        categories = ((Category)GetObject.GetObj("category")).GetData();
    }

    void Insert(Question question)
    {
        Ixrivan.Exam.Context ctx = new Ixrivan.Exam.Context(Request);
        int id = question.InsertDataReturnID(ctx);
        Answer answer = (Answer)GetObject.GetObj("answer");
        string[] correct = (Request.Form["correct"] ?? "").Split(',');
        ArrayList right = new ArrayList();
        for (int i = 1; i <= 4; i++)
        {
            if (String.IsNullOrEmpty(Request.Form["option" + i])) continue;
            Ixrivan.Exam.Context option = new Ixrivan.Exam.Context(Request);
            option.SetParameter("_questionID", id);
            option.SetParameter("_title", Request.Form["option" + i]);
            option.SetParameter("_xorder", i);
            int answerID = answer.InsertDataReturnID(option);
            if (Array.IndexOf(correct, i.ToString()) >= 0) right.Add(answerID);
        }
        if (right.Count > 0) ctx.SetParameter("answer", String.Join(",", right.ToArray()));
        GetObject.GetQuestion(id).UpdateData(ctx);
    }

    string Options(DataView view)
    {
        StringBuilder html = new StringBuilder();
        foreach (DataRowView row in view) html.AppendFormat("<option value=\"{0}\">{1}</option>", row["id"], Server.HtmlEncode(row["title"].ToString()));
        return html.ToString();
    }
</script>
<html>
<head><title>Ixrivan: questions</title></head>
<body>
<% if (rows != null) { %>
<p><a href="Teacher.aspx">返回</a></p>
<% foreach (DataRowView row in rows) { %>
  <div class="question" id="q<%= row["id"] %>"><%= row["id"] %>. <%= GetObject.GetQuestion((int)row["id"]).ToHtml(true) %></div>
<% } %>
<form method="post">
  <p>题型 <select name="_field"><option value="1">填空题</option><option value="2">单选题</option><option value="3">多选题</option>
    <option value="4">判断题</option><option value="5">问答题</option></select>
    课程 <select name="_courseid"><option value="0">所有类型</option><%= Options(courses) %></select>
    分类 <select name="_categoryID"><%= Options(categories) %></select></p>
  <p>题目 (填空: [answer]答案[/answer]) <textarea name="_title"></textarea></p>
  <p>难度 (正确率%) <input name="_baseRate" value="50" /> 顺序 <input name="_xorder" value="0" /> 排列 <input name="_Permutation" value="0" />
    显示 <input type="checkbox" name="_visible" checked="checked" /></p>
  <p>选项 <% for (int i = 1; i <= 4; i++) { %><input name="option<%= i %>" /><input type="checkbox" name="correct" value="<%= i %>" /> <% } %></p>
  <p>判断题答案 <select name="answer"><option value=""></option><option value="True">对</option><option value="False">错</option></select></p>
  <p><input type="submit" name="insert" value="添加" /></p>
</form>
<% } %>
</body>
</html>
