<%@ Page Language="C#" AutoEventWireup="true" Inherits="math.math.Help" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>帮助</title></head>
<body>
    <form id="form1" runat="server">
        <p>题库：按题型、年级、来源和分类查找题目，点开题目看答案和解析；选好的题目放进试题篮，生成试卷。</p>
    </form>
</body>
</html>
