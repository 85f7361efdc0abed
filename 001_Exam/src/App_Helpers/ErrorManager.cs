using System.Web;

/// <summary>The hospital screens' error page: shows the message of an error in place of the page being run.</summary>
public class ErrorManager
{
    /// <summary>Ends the response with an error page that shows the message (errorId: the kind of error, 1 = a failed step).</summary>
    public void GoToErrorPage(int errorId, string message)
    {
        var response = HttpContext.Current.Response;
        response.Clear();
        response.Write("<html><head><meta charset=\"utf-8\" /><title>错误</title></head><body><h3>操作失败（" + errorId + "）</h3><p id=\"errorMessage\">"
            + HttpUtility.HtmlEncode(message) + "</p><a href=\"javascript:history.back()\">返回</a></body></html>");
        response.End();
    }
}
