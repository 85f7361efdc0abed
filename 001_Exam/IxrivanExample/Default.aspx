<%@ Page Language="C#" %>
<%@ Import Namespace="Ixrivan.Exam.Application" %>
<script runat="server">
    // Sign-in: a teacher with the password (UserManager.CheckLoginAdmin), a student by the account alone (GetUserContext).
    string message = "";

    void Page_Load(object sender, EventArgs e)
    {
        if (Request.Form["teacher"] != null)
        {
            if (UserManager.CheckLoginAdmin(Request.Form["user"], Request.Form["psw"])) Response.Redirect("Teacher.aspx");
            else message = "用户名或密码错误";
        }
        else if (Request.Form["student"] != null)
        {
            UserManager.ClearUserContext();
            if (UserManager.GetUserContext(Request.Form["user"]) != null) Response.Redirect("Exam.aspx");
            else message = "没有这个考生";
        }
    }
</script>
<html>
<head><title>Ixrivan exam engine</title></head>
<body>
<form method="post">
  <p id="message"><%= message %></p>
  <p>账号 <input name="user" /> 密码 <input name="psw" type="password" /></p>
  <p><input type="submit" name="teacher" value="教师登录" /> <input type="submit" name="student" value="考生登录" /></p>
</form>
</body>
</html>
