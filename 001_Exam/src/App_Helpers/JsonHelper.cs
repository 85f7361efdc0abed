using System.Data;
using Newtonsoft.Json;

/// <summary>
/// JSON for the pages' scripts.
/// </summary>
public class JsonHelper
{
    /// <summary>The rows of the table as a JSON array of objects keyed by column name.</summary>
    public static string DateTableToJson(DataTable dt)
    {
        return JsonConvert.SerializeObject(dt);
    }
}
