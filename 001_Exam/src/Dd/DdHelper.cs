using System.Web.Script.Serialization;

namespace Dd
{
    /// <summary>
    /// DingTalk work notices.
    /// </summary>
    public class DdHelper
    {
        /// <summary>Sends a work notice (a card with a title, the text and one link button) to the users
        /// (user ids joined by ',') through the message URL of dd_config.xml; returns the server's answer.</summary>
        public static string SendNotice(string toUser, string title, string content, string linkTitle, string url)
        {
            var msg = new
            {
                agent_id = DdParam.AgentId,
                userid_list = toUser,
                msg = new { msgtype = "action_card", action_card = new { title = title, markdown = content, single_title = linkTitle, single_url = url } }
            };
            return DdHttpUtility.SendPostHttpRequest(DdParam.MsgURL, new JavaScriptSerializer().Serialize(msg), "application/json");
        }
    }
}
