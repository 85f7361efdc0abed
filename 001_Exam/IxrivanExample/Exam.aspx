<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="Ixrivan.Exam" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // The student's exam: each paper of the flow in turn (UserManager.GetNextPaperID) is drawn once (Paper.GetPaperItems) and kept with the result
    // (Result.SaveQuestionsToXML); the posted answers are graded (Question.CheckAnswer: a right answer scores the
    // section's weight shared among its questions; essays are left to the teacher) and submitted
    // (Result.SubmitExamPaper writes them to ResultBak/); the last paper, once submitted, shows its review (Question.ToHtmlEx).
    ExamFlow flow;
    ArrayList items;
    string review;

    void Page_Load(object sender, EventArgs e)
    {
        UserContextExam student = UserManager.GetUserContext();
        if (student == null) return;
        flow = GetObject.GetExamFlow(student);
        if (flow.PaperIDList.Count == 0) return;
        if (student.CurrentPaperID == 0) student.CurrentPaperID = (int)flow.PaperIDList[0];
        Result result = UserManager.GetResult(flow);
        int next;
        while (result.Finished && (next = UserManager.GetNextPaperID()) != 0)
        {
            student.CurrentPaperID = next;
            result = UserManager.GetResult(flow);
        }
        if (result.Finished) review = Review(result);
        else if (Request.Form["submit"] != null)
        {
            Submit(result);
            Response.Redirect("Exam.aspx");
        }
        else if (result.PaperItems != null && result.PaperItems.Count > 0) items = result.PaperItems;
        else
        {
            items = GetObject.GetPaper(student.CurrentPaperID).GetPaperItems();
            result.SaveQuestionsToXML(items);
        }
    }

    void Submit(Result result)
    {
        Ixrivan.Exam.Context ctx = new Ixrivan.Exam.Context(Request);
        XmlDoc xml = new XmlDoc();
        XmlNode paper = xml.CreateXmlNode("Paper", "", "", "");
        decimal score = 0;
        foreach (PaperItem item in result.PaperItems)
        {
            XmlNode node = xml.CreateXmlNode(paper, "PaperItem", "ID", item.ID.ToString(), "");
            foreach (Question question in item.Questions)
            {
                xml.CurrentXmlNode = xml.CreateXmlNode(node, "Q", "ID", question.ID.ToString(), "");
                if (question.CheckAnswer(ctx, xml) && !(question is Subject)) score += (decimal)item.Weight / item.Questions.Count;
            }
        }
        ArrayList pars = new ArrayList();
        pars.Add(score);
        pars.Add((int)Math.Ceiling((DateTime.Now - result.StartTime).TotalMinutes));
        result.SubmitExamPaper(pars, xml);
    }

    string Review(Result result)
    {
        XmlDoc xml = new XmlDoc();
        xml.LoadXml("ResultBak/" + result.ResultPath);
        StringBuilder html = new StringBuilder();
        html.AppendFormat("<p>得分 <span id=\"score\">{0}</span></p>", result.GetDataAt(result.ID)[0]["score"]);
        foreach (XmlNode item in xml.GetXmlNodeList())
            foreach (XmlNode node in xml.GetXmlNodeList(item))
            {
                ArrayList answers = new ArrayList();
                foreach (XmlNode answer in xml.GetXmlNodeList(node)) answers.Add(answer.InnerText);
                html.AppendFormat("<div class=\"questionitems\" id=\"q{0}\">{1}</div>", node.Attributes["ID"].Value,
                    GetObject.GetQuestion(int.Parse(node.Attributes["ID"].Value)).ToHtmlEx(answers));
            }
        return html.ToString();
    }
</script>
<html>
<head><title>Ixrivan: exam</title></head>
<body>
<% if (flow != null) { %>
<h3 id="flow"><%= Server.HtmlEncode(flow.Title ?? "没有开放的考试") %></h3>
<% } %>
<% if (review != null) { %>
<%= review %>
<% } else if (items != null) { %>
<form method="post">
<% foreach (PaperItem item in items) { %>
  <h4><%= Server.HtmlEncode(item.Title) %></h4>
  <%= item.GetQuestionsHTML(false) %>
<% } %>
  <p><input type="submit" name="submit" value="交卷" /></p>
</form>
<% } %>
</body>
</html>
