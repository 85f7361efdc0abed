<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>我的考试</title>
</head>
<body>
    <ul>
        <li><a href="Wait.aspx">待考试卷</a></li>
        <li><a href="examed_list.aspx">已考试卷</a></li>
        <li><a href="MyProfile.aspx">修改密码</a></li>
        <li><a href="intro.aspx">考试说明</a></li>
    </ul>
</body>
</html>
