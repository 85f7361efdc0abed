namespace DNHelper
{
    /// <summary>
    /// The copyright line under the name the exam admin master calls it by: the global CopyRight's line.
    /// </summary>
    public class CopyRight
    {
        public static void Check(System.Web.UI.Page page)
        {
            global::CopyRight.Check(page);
        }
    }
}
