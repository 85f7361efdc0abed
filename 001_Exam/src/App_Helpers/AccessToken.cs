/// <summary>
/// The access token answer of the WeChat Work API (read with DataContractJsonSerializer).
/// </summary>
public class AccessToken
{
    public string access_token;
    public string expires_in;
}
