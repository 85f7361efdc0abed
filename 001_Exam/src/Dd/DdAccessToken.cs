namespace Dd
{
    /// <summary>
    /// The access token answer of the DingTalk API (read with DataContractJsonSerializer).
    /// </summary>
    public class DdAccessToken
    {
        public string access_token;
        public string expires_in;
    }
}
