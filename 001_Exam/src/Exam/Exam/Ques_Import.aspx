<%@ Page Language="C#" AutoEventWireup="true" Inherits="exam.exam.Ques_Import" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>导入试题</title>
</head>
<body>
    <p>从 Word 文档（.docx）导入试题：<a href="../tech/pop_Import.aspx">上传文档</a>；导入的试题在 <a href="Ques_Lists.aspx">题库</a> 中。</p>
</body>
</html>
