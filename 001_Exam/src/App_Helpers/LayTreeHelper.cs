using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The category tree of a kind of question (category.types) as the rows a layui tree is built from.
/// </summary>
public class LayTreeHelper
{
    public static DataSet GetData(string types)
    {
        return DBHelper.Instance.ExeDataSet("select id, catname as title, parentid, path from category where types=@types order by path, orderid, id",
            new SqlParameter[] { new SqlParameter("@types", types ?? "") });
    }
}
