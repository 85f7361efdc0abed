<%@ Page Language="C#" AutoEventWireup="true" Inherits="Exam.Exam_Apply_Index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>检查申请</title></head>
<body style="margin:0">
    <%-- The request page of the hospital given (or the session's), with the other parameters of this address (a new request unless Flag says otherwise). --%>
    <iframe id="frmApply" style="border:0;width:100%;height:100vh" src="<%= "../Web/Exam/Exam_Application.aspx?HospitalID=" + Server.UrlEncode(strHospitalID)
        + string.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(Request.QueryString.AllKeys, k => k != null && k != "HospitalID"),
            k => "&" + Server.UrlEncode(k) + "=" + Server.UrlEncode(Request.QueryString[k])))
        + (Request.QueryString["Flag"] == null ? "&Flag=1" : "") %>"></iframe>
</body>
</html>
