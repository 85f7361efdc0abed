using System;
using System.Web;

/// <summary>
/// Question text of the math bank for display.
/// </summary>
public class MathHelper
{
    /// <summary>The stored text as HTML: line breaks become &lt;br/&gt;; a missing value gives "".</summary>
    public static string FormatQ(object text)
    {
        return Convert.ToString(text).Replace("\r\n", "\n").Replace("\n", "<br/>");
    }
}
