/*
 * Wraps the enterprise WeChat web API and several page helpers for an exam and helpdesk web
 * application. QywxParam keeps two access tokens in static fields, builds request URLs from
 * templates in an XML config file, and fetches departments, users and avatars. WxHelper cleans a
 * recipient list and posts a text message built from the _MsgNS types, and WxMsg builds helpdesk
 * ticket notices from database lookups and sends them through WxHelper. ReportingHelper fills web
 * controls, including a per-day calendar table of counts. ScoreHelper grades stored XML answer
 * sheets against the question keys, and SimlpeUploadFile saves an uploaded file and inserts a link
 * into the parent editor. Config reads go through Server.MapPath and the token URLs through
 * Session, so these calls need a live HttpContext.
 */
using System;
using System.Web;
using System.Text;
using System.Web.Security;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Drawing;
using System.Web.SessionState;
using System.Xml;
using System.Linq;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;

/// <summary>
/// Static state here is shared by every request in the application domain. Each token has its own
/// expiry field, so the two credentials refresh independently.
/// </summary>
public class QywxParam
{

    /// <summary>
    /// Holds the time after which GetAccessToken fetches a new token, not the time of the last
    /// fetch. Starting 7201 seconds in the past makes the first call see an expired value and fetch
    /// at once.
    /// </summary>
    private static System.DateTime _lastGetTimeOfAccessToken = DateTime.Now.AddSeconds(-7201);
    public static string _AccessToken = "";

    /// <summary>
    /// Expiry time for the token obtained with AppSecret, read and set only by GetAppAccessToken
    /// and DeleteToken.
    /// </summary>
    private static System.DateTime _applastGetTimeOfAccessToken = DateTime.Now.AddSeconds(-7201);
    public static string _AppAccessToken = "";

    /// <summary>
    /// Moves both expiry times into the past, so the next call to either getter fetches a new
    /// token. The cached token strings stay in place until that fetch replaces them.
    /// </summary>
    public static void DeleteToken()
    {
        _lastGetTimeOfAccessToken = System.DateTime.Now.AddSeconds(-7201);
        _applastGetTimeOfAccessToken = System.DateTime.Now.AddSeconds(-7201);
    }
    public static string GetAppAccessToken()
    {
        // A cached token is reused until its expiry time passes, so most calls make no HTTP
        // request.
        if (_applastGetTimeOfAccessToken < DateTime.Now)
        {
            // Access_App_Token_URL fills the shared template with AppSecret, and the URL is cached
            // per session.
            string reqUrl = Access_App_Token_URL;
            string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);
            DataContractJsonSerializer deseralizer = new DataContractJsonSerializer(typeof(AccessToken));
            System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.Default.GetBytes(reqData));
            AccessToken result = deseralizer.ReadObject(ms) as AccessToken;
            // The next refresh is set one hour before the reported lifetime ends. With expires_in
            // of 7200, the token is fetched again after 3600 seconds. A non-numeric expires_in
            // makes int.Parse throw, and the old expiry is then kept.
            _applastGetTimeOfAccessToken = System.DateTime.Now.AddSeconds(int.Parse(result.expires_in) - 3600);
            _AppAccessToken = result.access_token;
        }
        return _AppAccessToken;
    }
    public static string GetAccessToken()
    {
        // Same refresh rule as GetAppAccessToken, but the URL comes from Access_Token_URL, which
        // is filled with Secret instead of AppSecret.
        if (_lastGetTimeOfAccessToken < DateTime.Now)
        {
            string reqUrl = Access_Token_URL;
            string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);
            DataContractJsonSerializer deseralizer = new DataContractJsonSerializer(typeof(AccessToken));
            System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.Default.GetBytes(reqData));
            AccessToken result = deseralizer.ReadObject(ms) as AccessToken;
            _lastGetTimeOfAccessToken = System.DateTime.Now.AddSeconds(int.Parse(result.expires_in) - 3600);
            _AccessToken = result.access_token;
        }
        return _AccessToken;
    }


    /// <summary>
    /// 获取微信部门列表
    /// </summary>
    public static QywxDept[] GetQywxDept(bool isapp=true)
    {
        // isapp picks the token placed in the URL: true uses the AppSecret token and false uses
        // the Secret token.
        string reqUrl = "";
        if(isapp)
            reqUrl=Dept_URL();
        else
            reqUrl=Dept_URL(false);

        string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);

        JavaScriptSerializer deseralizer = new JavaScriptSerializer();
        // Raised far above the serializer's default limit of 2,097,152 characters, so a large
        // department response still deserializes.
        deseralizer.MaxJsonLength = 900000000;
        QywxDeptResult json = new QywxDeptResult();
        json = deseralizer.Deserialize(reqData, typeof(QywxDeptResult)) as QywxDeptResult;

        // The response's errcode is not checked. A reply without a department field gives null
        // here.
        return json.department;
    }

    /// <summary>
    /// 获取微信用户信息
    /// </summary>
    public static List<QywxUserdetail> GetQywxUser(bool isapp=true)
    {
        // Department ids come from the local qywx_dept table, not from the API, so that table must
        // already hold them. One HTTP request is made for each row.
        System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(" select deptid from qywx_dept ");
        List<QywxUserdetail> list = new List<QywxUserdetail>();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string reqUrl = UserDetailList_URL(dr["deptid"].ToString(),isapp);
            string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);
            JavaScriptSerializer deseralizer = new JavaScriptSerializer();
            deseralizer.MaxJsonLength = 900000000;
            QywxUserdetailResult json = new QywxUserdetailResult();
            json = deseralizer.Deserialize(reqData, typeof(QywxUserdetailResult)) as QywxUserdetailResult;
            // Responses with a nonzero errcode or an empty list are skipped without notice. A user
            // who belongs to several departments is added once for each of them, because the list
            // is not de-duplicated.
            if(json != null && json.errcode == 0 && json.userlist != null && json.userlist.Length>0){
                list.AddRange(json.userlist);
            }
        }

        return list;
    }

    public static qywxBasicInfo GeUserInfo(string code)
    {
        // Exchanges a sign-in code for the user's basic identity using the AppSecret token. The
        // code is appended to the query as received.
        string reqUrl = "https://qyapi.weixin.qq.com/cgi-bin/user/getuserinfo?access_token=" + GetAppAccessToken() + "&code=" + code;
        string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);

        // DataContractJsonSerializer matches the public fields of qywxBasicInfo by name, so field
        // names such as UserId must match the JSON keys exactly, including case.
        DataContractJsonSerializer deseralizer = new DataContractJsonSerializer(typeof(qywxBasicInfo));
        System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.Default.GetBytes(reqData));
        return deseralizer.ReadObject(ms) as qywxBasicInfo;
    }

    /// <summary>
    /// 获取单个企业微信用户信息
    /// </summary>
    public static QywxUserdetail GetSingleQywxUser(string loginname)
    {
        // loginname is used as the API user id, and the AppSecret token is always used.
        string reqUrl = "https://qyapi.weixin.qq.com/cgi-bin/user/get?access_token=" + GetAppAccessToken() + "&userid=" + loginname;
        string reqData = HttpUtility2.SendGetHttpRequest(reqUrl);
        JavaScriptSerializer deseralizer = new JavaScriptSerializer();
        return deseralizer.Deserialize(reqData, typeof(QywxUserdetail)) as QywxUserdetail;
    }

    /// <summary>
    /// Downloads an avatar, re-encodes it as JPEG under a year-month folder in uploads with a GUID
    /// file name, and returns that relative path. If the download or decode fails, it returns the
    /// fixed default image path instead.
    /// </summary>
    public static string FetchAvtorToLocal(string imgurl)
    {
        //企业微信返回的头像30天失效
        
        string fullpath = AppHelper.GetAppPath() + "uploads/"+DateTime.Today.ToString("yyyy-MM")+"/";
        // The folder is created outside the try block, so a failure in mapping or creating the
        // directory reaches the caller instead of falling back to the default image.
        if (!System.IO.Directory.Exists(System.Web.HttpContext.Current.Server.MapPath(fullpath)))
        {
            System.IO.Directory.CreateDirectory(System.Web.HttpContext.Current.Server.MapPath(fullpath));
        }
        try
        {
            string filename = Guid.NewGuid().ToString() + ".jpg";
            using (System.IO.Stream stream = GetResponseStream(imgurl))
            using (Bitmap bmp = new Bitmap(stream))
            {
                // Any format GDI+ can decode is accepted and always saved as JPEG, which matches
                // the .jpg name chosen above.
                bmp.Save(System.Web.HttpContext.Current.Server.MapPath(fullpath + filename), System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            return fullpath+filename;
        }
        catch { 
        
        }
        return "images/avtor.jpg";
    }

    /// <summary>
    /// The caller owns the returned stream and disposes it. A non-success HTTP status makes
    /// GetResponse throw WebException, which FetchAvtorToLocal's catch turns into the default
    /// image.
    /// </summary>
    private static System.IO.Stream GetResponseStream(string url)
    {
        System.Net.WebRequest wr = System.Net.WebRequest.Create(url);
        wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
        System.Net.HttpWebResponse hwr = (System.Net.HttpWebResponse)wr.GetResponse();
        return hwr.GetResponseStream();
    }


    /// <summary>
    /// CorpID
    /// </summary>
    public static string CorpID
    {
        get
        {
            // Every key property like this one reads and parses the XML config file again on each
            // access. Only the two token URLs are cached, in the session.
            return GetWXKey("CorpID");
        }
    }

    /// <summary>
    /// Secret为每个应用的唯一身份凭据
    /// </summary>
    public static string Secret
    {
        get
        {
            return GetWXKey("Secret");
        }
    }

    /// <summary>
    /// AgentId
    /// </summary>
    public static string AgentId
    {
        get
        {
            return GetWXKey("AgentId");
        }
    }

    /// <summary>
    /// AppSecret 为通讯录秘钥
    /// </summary>
    public static string AppSecret
    {
        get
        {
            return GetWXKey("AppSecret");
        }
    }


    /// <summary>
    /// 消息管理token
    /// </summary>
    public static string Msg_Token
    {
        get
        {
            return GetWXKey("Msg_Token");
        }
    }

    /// <summary>
    /// 消息管理密钥
    /// </summary>
    public static string Msg_AESKey
    {
        get
        {
            return GetWXKey("Msg_AESKey");
        }
    }


    /// <summary>
    /// 接受事件 token
    /// </summary>
    public static string Event_Token
    {
        get
        {
            return GetWXKey("Event_Token");
        }
    }

    /// <summary>
    /// 接受事件 EncodingAESKey
    /// </summary>
    public static string Event_AESKey
    {
        get
        {
            return GetWXKey("Event_AESKey");
        }
    }


    /// <summary>
    /// 获取访问令牌地址  通讯录密钥
    /// </summary>
    public static string Access_App_Token_URL
    {
        get
        {
            // Both token URL properties use the same Access_Token_URL template and differ only in
            // which secret fills {secret}. They are cached under different session keys, so a
            // config change takes effect only in new sessions.
            string session = "qywx_Access_App_Token_URL";
            if (HttpContext.Current.Session[session] == null)
            {
                string url = GetWXKey("Access_Token_URL");
                // '#' in the template becomes '&'. For example,
                // corpid={corpid}#corpsecret={secret} turns into corpid=X&corpsecret=Y with the
                // configured values.
                HttpContext.Current.Session[session] = url.Replace("#", "&").Replace("{corpid}", CorpID).Replace("{secret}", AppSecret);
            }
            return HttpContext.Current.Session[session].ToString();
        }
    }

    /// <summary>
    /// 获取访问令牌地址
    /// </summary>
    public static string Access_Token_URL
    {
        get
        {
            string session = "qywx_Access_Token_URL";
            if (HttpContext.Current.Session[session] == null)
            {
                string url = GetWXKey("Access_Token_URL");
                // Same template and caching as Access_App_Token_URL, but filled with Secret.
                HttpContext.Current.Session[session] = url.Replace("#", "&").Replace("{corpid}", CorpID).Replace("{secret}", Secret);
            }
            return HttpContext.Current.Session[session].ToString();
        }
    }


    /// <summary>
    /// 获取部门
    /// </summary>
    public static string Dept_URL(bool isapp =true)
    {
        // Built again on every call. Getting the token may itself trigger an HTTP refresh.
        string url = GetWXKey("Dept_URL");
        if(isapp)
            return url.Replace("#", "&").Replace("{token}", GetAppAccessToken());
        else
            return url.Replace("#", "&").Replace("{token}", GetAccessToken());
    }

    /// <summary>
    /// 获取部门成员
    /// </summary>
    public static string UserDetailList_URL(string deptid,bool isapp = true)
    {
        // deptid is inserted into the template exactly as given, next to the token chosen by
        // isapp.
        string url = GetWXKey("UserDetailList_URL");
        if(isapp)
            return url.Replace("#", "&").Replace("{deptid}", deptid).Replace("{token}", GetAppAccessToken());
        else
            return url.Replace("#", "&").Replace("{deptid}", deptid).Replace("{token}", GetAccessToken());
    }
    

    /// <summary>
    /// 发送消息
    /// </summary>
    public static string Msg_URL
    {
        get
        {
            // Message sending always uses the AppSecret token.
            string url = GetWXKey("Msg_URL");
            return url.Replace("#", "&").Replace("{token}", GetAppAccessToken());
        }
    }

    public static string Auto_Login_URL
    {
        get
        {
            return GetWXKey("Auto_Login_URL");
        }
    }

    /// <param name="userid">企业微信ID,非organisecode</param>
    public static string UserDetail_URL(string userid,bool isapp=true)
    {
        // The token is replaced before {userid}, and userid is inserted as given.
        string url = GetWXKey("UserDetail_URL");
        if(isapp)
            return url.Replace("#", "&").Replace("{token}", GetAppAccessToken()).Replace("{userid}", userid);
        else
            return url.Replace("#", "&").Replace("{token}", GetAccessToken()).Replace("{userid}", userid);
    }

    public static string GetWXKey(string key)
    {
        // The config file is read from disk on every key lookup.
        DataTable dt = ReadConfigXml("~/app_data/qywx_config.xml");
        // A key missing from the file makes Rows.Find return null, and the indexer in
        // ReadConfigValue then throws.
        return ReadConfigValue(dt, key).ToString();
    }

    public static  DataTable ReadConfigXml(string xmlpath)
    {
        DataSet objDataSet = new DataSet();
        // ReadXml infers the schema, so the first table comes from the first repeated element. It
        // must have name and value columns.
        objDataSet.ReadXml(System.Web.HttpContext.Current.Server.MapPath(xmlpath) );
        if (objDataSet != null)
        {
            DataTable appColl = objDataSet.Tables[0];
            // Making name the primary key lets Rows.Find look rows up by key. Duplicate names in
            // the file make setting this key throw.
            appColl.PrimaryKey = new DataColumn[] { appColl.Columns["name"] };

            return appColl;
        }

        return null;
    }

    public static  Object ReadConfigValue(DataTable dt,string column)
    {
     
        // Returns the value cell of the row whose name equals column, as an object.
        return dt.Rows.Find(column)["value"];
    }

}

/// <summary>
/// Field names match the JSON keys that JavaScriptSerializer maps onto this type's public fields.
/// </summary>
public class QywxDeptResult
{
    public int errcode;
    public string errmsg;
    public QywxDept[] department;

    public QywxDeptResult()
    {
    }
}

public class QywxDept
{
    public int id;
    public string name;
    public int parentid;
    public int order;
}

/// <summary>
/// Same shape as QywxDeptResult, with userlist holding the members of one department.
/// </summary>
public class QywxUserdetailResult
{
    public int errcode;
    public string errmsg;
    public QywxUserdetail[] userlist;
    public QywxUserdetailResult()
    {
    }
}

/// <summary>
/// Public fields filled by name from the member JSON, either alone in GetSingleQywxUser or as
/// elements of userlist.
/// </summary>
public class QywxUserdetail
{
    public string userid;
    public string name;
    public string[] department;
    public string position;
    public string mobile;
    public string gender;
    public string email;
    public string telephone;
    public string english_name;
    public string avatar;
    public string main_department;
}

/// <summary>
/// Every field is a string, including errcode and expires_in, so callers compare and parse them as
/// text.
/// </summary>
public class qywxBasicInfo
{
    public string errcode;
    public string errmsg;
    public string UserId;
    public string DeviceId;
    public string user_ticket;
    public string expires_in;
}


public class WxHelper
{

    public static bool IsSendWxNotice
    {
        get
        {
            // True only when the config value is exactly "1". Any other value, or an empty one,
            // gives false.
            return (Helper.GetWebconfig("is_qywx_notice") == "1" ? true : false);
        }
    }

    public static bool IsWriteToCalendar
    {
        get
        {
            return (Helper.GetWebconfig("is_write_calendar") == "1" ? true : false);
        }
    }

    /// <summary>
    /// 发送员工消息
    /// </summary>
    public static void SendNotice(int uid,string msgContent)
    {
        // Non-positive uids are ignored. If no user row matches, the name is empty and the string
        // overload returns its empty-recipient message, which is dropped here.
        if (uid > 0)
        {
            string loginname = (DBHelper.Instance.ExeScalar(" select username from users_users where uid=" + uid.ToString())?.ToString() ?? "");
            WxHelper.SendNotice(loginname, msgContent);
        }
    }

    public static string SendNotice(string toUser,string msgContent)
    {

        // toUser must not be null, because only the empty string is checked before Replace is
        // called.
        if (toUser == "")
        {
            return "收件人为空";
        }

        // Splits on ASCII and full-width commas and semicolons as well as '|'. For example,
        // "a，b;;c|" splits into a, b, "", c, "", is joined to "a|b|c|", and the trailing bar is
        // then cut to leave "a|b|c".
        string[] userArr = toUser.Replace(",", "|").Replace(";", "|").Replace("，", "|").Replace("；", "|").Split('|');

        
        //防止第二个开始出现|竖线
        string newUserArray = "";
        foreach (string u in userArr)
        {
            if (u != "")
            {
                newUserArray += u + "|";
            }
        }
        if (newUserArray.EndsWith("|"))
        {
            newUserArray = newUserArray.Substring(0, newUserArray.Length - 1);
        }
        //防止第一个结束出现|竖线
        if (newUserArray.StartsWith("|"))
        {
            newUserArray = newUserArray.Substring(1, newUserArray.Length - 1);
        }
        // Reached when the input held only separators, such as ";;".
        if (newUserArray == "")
        {
            return "收件人为空";
        }

        // Reading Msg_URL may refresh the token. AgentId must be an integer, or int.Parse below
        // throws.
        string postUrl = QywxParam.Msg_URL;
        string appid = QywxParam.AgentId;

        _MsgNS._Msg msg = new _MsgNS._Msg();
        msg.touser = newUserArray;
        _MsgNS._content content = new _MsgNS._content();
        content.content = msgContent;
        msg.text = content;
        msg.agentid = int.Parse(appid);

        JavaScriptSerializer js = new JavaScriptSerializer();
        // Produces JSON with touser, msgtype, agentid and a nested text object holding content,
        // one key for each public field of _Msg and _content.
        string postdate = js.Serialize(msg);

        // Returns the raw response body. Callers in WxMsg discard it.
        return HttpUtility2.SendPostHttpRequest(postUrl, postdate);
    }

}

namespace _MsgNS
{
    /// <summary>
    /// The field names become the keys of the posted message JSON. msgtype is always "text" unless
    /// a caller changes it.
    /// </summary>
    public class _Msg
    {
        public string touser;
        public string msgtype = "text";
        public int agentid;
        public _content text;
    }

    public class _content
    {
        public string content;
    }
}


/// <summary>
/// 消息发送模板
/// </summary>
public class WxMsg
{

    public static string WX_New_Notice(string ticketID, string proj)
    {
        //发送给第一负责人
        string touser = (DBHelper.Instance.ExeScalar("select username from proj_user where projname='" + (proj ?? "").Replace("'", "''") + "'"))?.ToString() ?? "";

        // The message contains an HTML link to the mobile assignment page for this ticket.
        string url = Helper.GetFullUrl("m/ticket_assign.aspx?id=" + ticketID);
        string msg = "您好，有ID为" + ticketID + "工单等待您指派，详细请点击<a href=\"" + url + "\">指派工单</a>";

        WxHelper.SendNotice(touser, msg);
        // Always returns an empty string, whatever the send result.
        return "";
    }


    public static string WX_Assign_Notice(string name, string ticketID,string msg)
    {
        //发送给第二负责人
        string url = Helper.GetFullUrl("m/Ticket_Accept.aspx?id=" + ticketID);
        // name is passed to SendNotice as a recipient list, so several separated names all receive
        // the message.
        msg = msg + "详细请点击<a href=\"" + url + "\">接受或拒绝工单</a>";

        WxHelper.SendNotice(name, msg);
        return "";
    }

    public static string WX_Accept_Notice(string ticketID)
    {
        // long.Parse lets only a numeric ticket id into the SQL, and a non-numeric id throws
        // FormatException. The ticket row must exist, or Rows[0] throws.
        string cmd = "select  step1name, step3name from helpdesk_lists where id=" + long.Parse(ticketID).ToString();
        System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(cmd);
        string touser = ds.Tables[0].Rows[0]["step1name"].ToString();
        string step3name = ds.Tables[0].Rows[0]["step3name"].ToString();

        // Goes to the submitter recorded in step1name and names the engineer from step3name.
        string msg = "您的提交的ID为" + ticketID + "工单，已经被" + step3name + "工程师接单";

        WxHelper.SendNotice(touser, msg);
        return "";
    }

    public static string WX_Deny_Notice(string ticketID)
    {

        // The ticket must exist, because the scalar result is converted with ToString without a
        // null check.
        string proj = (DBHelper.Instance.ExeScalar(" select proj from helpdesk_lists where id=" + long.Parse(ticketID).ToString())).ToString();
        //发送给第一负责人
        string touser = (DBHelper.Instance.ExeScalar("select username from proj_user where projname='" + proj.Replace("'", "''") + "'"))?.ToString() ?? "";

        string url = Helper.GetFullUrl("m/ticket_assign.aspx?id=" + ticketID);
        string msg = "您好，有ID为" + ticketID + "工单等待您重新派单，详细请点击<a href=\"" + url + "\">重新指派工单</a>";

        WxHelper.SendNotice(touser, msg);
        return "";
    }


    public static string WX_Finish_Notice(string Uids, string ticketID)
    {
        // The finish notice goes to the ticket's submitter, read from step1name.
        string cmd = "select  step1name from helpdesk_lists where id=" + long.Parse(ticketID).ToString();
        string touser = (DBHelper.Instance.ExeScalar(cmd)).ToString();


        string url = Helper.GetFullUrl("m/Ticket_View.aspx?id=" + ticketID);
        string msg = "您好，有ID为" + ticketID + "工单已经完成维修。";

        WxHelper.SendNotice(touser, msg);
        return "";
    }
}





public class ReportingHelper
{
    /// <summary>
    /// Appends eight years, from five before the current year to two after it. Items are added
    /// without clearing, so each control should be filled only once.
    /// </summary>
    public static void InitYear(System.Web.UI.WebControls.ListControl ddl_year)
    {
        int currentyear = System.DateTime.Now.Year;
        for (int i = currentyear - 5; i <= currentyear + 2; i++)
        {
            ddl_year.Items.Add(i.ToString());
        }
    }

    /// <summary>
    /// //高亮当前月份
    /// </summary>
    public static void setCurrentMonth(int month, PlaceHolder ph_month)
    {
        // Highlights the LinkButton whose CommandArgument equals the month number as text ("3",
        // not "03") and resets the class of every other LinkButton.
        foreach (Control c in ph_month.Controls)
        {
            if (c is System.Web.UI.WebControls.LinkButton)
            {
                System.Web.UI.WebControls.LinkButton lk = (System.Web.UI.WebControls.LinkButton)c;
                if (lk.CommandArgument == month.ToString())
                {
                    lk.CssClass = "btn btn-flat btn-xs bg-green";
                }
                else
                {
                    lk.CssClass = "btn btn-flat btn-xs";
                }
            }
        }
    }

    /// <summary>
    /// 这个函数填充时间轴
    /// </summary>
    public static void CountWeekAndDay(System.DateTime dt, DataTable dtSum, DataTable dtDetail, HtmlTable tbl_cal)
    {
        //dt 传入时间
        //dtSum 统计表，不含时间轴
        //tbl_cal 页面容器
        //dtDetail 数据来源表，含时间(createdate)

        string month = "";
        // The month is padded to two digits for the header text, so 3 becomes "03".
        if (dt.Month <= 9)
        {
            month = "0" + dt.Month.ToString();
        }
        else
        {
            month = dt.Month.ToString();
        }


        string userName = "";
        string condition = "";
        string tmp = "";

        //统计表行数
        int sum_rows = dtSum.Rows.Count;
        //统计表列数
        int sum_cols = System.DateTime.DaysInMonth(dt.Year, dt.Month) + 2;
        //本月第一天
        System.DateTime month_first_day = DateTime.Parse(dt.Year.ToString() + "-" + dt.Month.ToString() + "-01");

        // Runs one row past the last dtSum row: i = 0 is the header row, and i = 1..n show
        // dtSum.Rows[i - 1].
        for (int i = 0; i <= sum_rows; i++)
        {
            //统计表一行，一个 <tr>
            HtmlTableRow row = new HtmlTableRow();
            //第一行
            if (i == 0)
            {
                //第一行  xx年xx月
                for (int j = 0; j < sum_cols; j++)
                {
                    if (j == 0)
                    {
                        //<td class="tbheader"><div class=bioheader>xx</div></td>
                        HtmlTableCell c1 = new HtmlTableCell();
                        c1.Attributes.Add("class", "tbheader");
                        c1.Controls.Add(new LiteralControl("<div class=bioheader>" + dt.Year.ToString() + "年" + month + "月<br>问题数</div>"));
                        row.Cells.Add(c1);
                    }
                    else if (j == (sum_cols - 1))
                    {
                        //<td class="tbheader"><div class=tbtotal>xx</div></td>
                        //末一列
                        HtmlTableCell c = new HtmlTableCell();
                        c.Attributes.Add("class", "tbheader");
                        c.Controls.Add(new LiteralControl("<div class=tbtotal>合计</div>"));
                        row.Cells.Add(c);

                    }
                    else
                    {
                        //td class="tbheader"><div class="weekday">时间值8,09,...31</div></td>
                        if (month_first_day.AddDays(j - 1).DayOfWeek.ToString() != "Saturday" && month_first_day.AddDays(j - 1).DayOfWeek.ToString() != "Sunday")
                        {
                            HtmlTableCell c = new HtmlTableCell();
                            c.Attributes.Add("class", "tbheader");
                            // Day numbers 1 to 9 are padded, so the header reads 01..09.
                            if (j <= 9)
                            {
                                c.Controls.Add(new LiteralControl("0" + j.ToString()));
                            }
                            else
                            {
                                c.Controls.Add(new LiteralControl(j.ToString()));
                            }
                            row.Cells.Add(c);
                        }
                        else
                        {
                            HtmlTableCell c = new HtmlTableCell();
                            c.Attributes.Add("class", "tbheader weekday");
                            if (j <= 9)
                            {
                                c.Controls.Add(new LiteralControl("0" + j.ToString()));
                            }
                            else
                            {
                                c.Controls.Add(new LiteralControl(j.ToString()));
                            }
                            row.Cells.Add(c);
                        }

                    }

                }
            }
            else
            {
                //第二行  

                for (int j = 0; j < sum_cols; j++)
                {
                    if (j == 0)
                    {
                        HtmlTableCell c = new HtmlTableCell();
                        c.Attributes.Add("class", "tbheader hd");
                        // dtSum must have name and count columns.
                        c.Controls.Add(new LiteralControl(dtSum.Rows[i - 1]["name"].ToString()));
                        row.Cells.Add(c);
                    }
                    else if (j == (sum_cols - 1))
                    {
                        HtmlTableCell c = new HtmlTableCell();
                        c.Attributes.Add("class", "tbcell");
                        // The total column shows dtSum's own count value and does not add up the
                        // daily cells.
                        c.Controls.Add(new LiteralControl(dtSum.Rows[i-1]["count"].ToString()));
                        row.Cells.Add(c);
                    }
                    else
                    {
                        userName = dtSum.Rows[i-1]["name"].ToString();
                        // Matches rows from the start of day j up to, but not including, the start
                        // of the next day, using DataView date literals between # signs.
                        condition = " ( createdate >= #" + month_first_day.AddDays(j-1).ToString() + "#  and  createdate < #" + month_first_day.AddDays(j).ToString() + "# ) ";

                        // A new filtered view is built for every name and day, so the cost grows
                        // with rows times days. dtDetail must have name and createdate columns.
                        DataView dv = new DataView(dtDetail);
                        dv.RowFilter = "   name='" + userName.Replace("'", "''") + "' and " + condition;
                        // Days with matches show the count in a red div, and empty days get a
                        // non-breaking space so the cell keeps its size.
                        if (dv.Count > 0)
                        {
                            HtmlTableCell c = new HtmlTableCell();
                            c.Attributes.Add("class", "tbcell");
                            tmp = "";
                            tmp = "<div class=cellred>" + dv.Count.ToString() + "</div>";
                            
                            c.Controls.Add(new LiteralControl(tmp));

                            row.Cells.Add(c);
                        }
                        else
                        {
                            HtmlTableCell c = new HtmlTableCell();
                            c.Attributes.Add("class", "tbcell");
                            c.Controls.Add(new LiteralControl("&nbsp;"));
                            row.Cells.Add(c);
                        }
                    }
                }

            }

            tbl_cal.Rows.Add(row);
        }
    }
}



/// <summary>
/// 设置分数的辅助类
/// </summary>
public class ScoreHelper
{
    /// <summary>
    /// 用于考试 成绩积分
    /// </summary>
    public static float SetScore(object answerID)
    {
        // answerID must hold a numeric id. long.Parse keeps the value in the SQL numeric, and the
        // answer row must exist.
        string cmd = " select answer, activeid from exam_answer where id=" + (answerID != null ? long.Parse(answerID.ToString()).ToString() : null);
        System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(cmd);
        // answer holds the submitted sheet as XML, and activeid selects the paper whose questions
        // are graded.
        string _answer = ds.Tables[0].Rows[0]["answer"].ToString();
        string _activeid = ds.Tables[0].Rows[0]["activeid"].ToString();

        // 从数据库读取 题型顺序 和 分值
        DataSet dsquestions = DBHelper.Instance.ExeDataSet(
                                            @" 
select 
exam_paper_tid.tid as id,
typesname,
exam_paper_tid.points as points,
 answer
 from exam_paper_tid
inner join math_question_lists
on exam_paper_tid.tid = math_question_lists.id
where exam_paper_tid.sid =" + _activeid +
" and   (typesname = '单选题' or typesname = '多选题' or typesname = '判断题')" +
                                             "order by exam_paper_tid.orderid asc "
                                            );


        //读取xml强类型
        byte[] xmls = Encoding.GetEncoding("utf-8").GetBytes(_answer);
        // The XML is parsed with DTD processing prohibited and no resolver. Its first table must
        // have qid and qanswer columns.
        System.IO.MemoryStream mm = new MemoryStream();
        DataSet ds1 = new DataSet();
        using (mm)
        {
            mm.Write(xmls, 0, xmls.Length);
            mm.Position = 0;
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(mm, settings))
            {
                ds1.ReadXml(reader);
            }
        }


        //没有提交
        float score = 0;
        // "0" means multiple-choice questions score all or nothing, and "1" allows half marks. Any
        // other value makes every multiple-choice question score zero.
        string multiFullScore = Helper.GetWebconfig("multi_sub_answer_type").ToString();

        //提交过
        if (ds1.Tables.Count > 0)
        {

            // A sheet that yields no table leaves the score at 0.
            System.Data.DataTable dtanswer = ds1.Tables[0];
            foreach (DataRow dr in dsquestions.Tables[0].Rows)
            {
                string typesname = dr["typesname"].ToString();
                string id = dr["id"].ToString();
                string points = dr["points"].ToString();
                string instanceanswer = dr["answer"].ToString().ToLower().Trim();

                DataView dv = new DataView(dtanswer);
                // A question with no submitted row makes dv[0] throw. The catch leaves useranswer
                // empty, so the question counts as wrong.
                dv.RowFilter = "qid=" + id;

                string useranswer = "";
                try
                {
                    useranswer = dv[0]["qanswer"].ToString().ToLower().Trim();
                }
                catch
                {

                }

                // Single-choice and true/false questions must match exactly after lower-casing and
                // trimming.
                if (typesname == "单选题" || typesname == "判断题")
                {
                    if (instanceanswer == useranswer)
                    {
                        score += float.Parse(points);
                    }
                }

                if (typesname == "多选题")
                {
                    if (multiFullScore == "0")  //不允许部分分数
                    {
                        // Letters are compared after sorting, so "bca" matches "abc". Repeats
                        // count, so "aab" does not match "ab".
                        if (instanceanswer.ToCharArray().OrderBy(r => r).SequenceEqual(useranswer.ToCharArray().OrderBy(i => i)))
                        {
                            score += float.Parse(points);
                        }
                    }
                    if (multiFullScore == "1")  //允许部分分数
                    {
                        //两个序列字母相同
                        if (instanceanswer.ToCharArray().OrderBy(r => r).SequenceEqual(useranswer.ToCharArray().OrderBy(i => i)))
                        {
                            score += float.Parse(points);
                        }
                        else if (useranswer.ToCharArray().Count() > 0 && useranswer.ToCharArray().Except(instanceanswer.ToCharArray()).Count() == 0)
                        {
                            //提交的答案字母都在正确答案中
                            score += float.Parse(points) / 2;
                        }
                        else
                        {
                            score += 0;
                        }

                    }


                }
            }//end for
        }//end if

        return score;
    }

    /// <summary>
    /// 用于展现成绩 对于习题测试 有提示回答功能，要这个函数
    /// </summary>
    public static DataSet GetScore2(object answerID)
    {
        // Same numeric-id rule as SetScore. Only the answer column is used here.
        string cmd = " select answer, activeid from exam_answer where id=" + (answerID != null ? long.Parse(answerID.ToString()).ToString() : null);
        DataSet ds = DBHelper.Instance.ExeDataSet(cmd);
        string _answer = ds.Tables[0].Rows[0]["answer"].ToString();


        // An empty stored answer returns null rather than an empty DataSet, so callers must check
        // for null.
        if (_answer == "") return null;

        //读取xml强类型
        byte[] xmls = Encoding.GetEncoding("utf-8").GetBytes(_answer);
        System.IO.MemoryStream mm = new MemoryStream();
        DataSet ds1 = new DataSet();
        using (mm)
        {
            mm.Write(xmls, 0, xmls.Length);
            mm.Position = 0;
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(mm, settings))
            {
                ds1.ReadXml(reader);
            }
        }
        return ds1;
    }

    /// <summary>
    /// 答卷人的姓名、编号、部门
    /// </summary>
    public static DataSet GetScore(object answerID)
    {
        // Returns one table with the answer's username under the alias truename, plus uid and
        // dept.
        return DBHelper.Instance.ExeDataSet(" select username as truename, uid, dept from exam_answer where id=" + (answerID != null ? long.Parse(answerID.ToString()).ToString() : null));
    }

    public static string GetScoreName(float myscore, float totalscore)
    {
        // A zero total returns the "unknown" grade instead of dividing by zero.
        if (totalscore == 0)
        {
            return "未知";
        }
        // Grades by percentage. 45 of 50 gives 90, the top grade. 79.9 percent falls to the third
        // grade, and anything below 60 gets the lowest grade.
        float p = (100 * myscore / totalscore);
        if (p >= 90)
        {
            return "优";
        }
        else if (p >= 80)
        {
            return "良";
        }
        else if (p >= 60)
        {
            return "中";

        }
        else
        {
            return "差";
        }

    }
}



/// <summary>
/// Plain holder for one question and the examinee's answer, with its options held as Tiopt items.
/// </summary>
public class Timu
{
    public string id;
    public string subject;
    public string typesname;
    public string types;
    public string points;
    public string answer;
    public string myanswer;
    public string source;
    public string analyse;
    public List<Tiopt> options;

    public string coursename;
    public string col; //专科名
}

/// <summary>
/// One choice of a question: the option text and its letter.
/// </summary>
public class Tiopt
{
    public string options;
    public string alpha;
}



/// <summary>
/// Upload page opened inside the editor's dialog. After a successful save, it inserts a link or
/// image into the parent editor and closes the dialog.
/// </summary>
public class SimlpeUploadFile : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected FileUpload f;
    protected Button Button1;

    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (!f.HasFile)
        {
            Helper.Result(this, "请选择文件");
            return;
        }
        // The id query value names the editor instance that the inserted markup is sent back to.
        string editorname = Request.QueryString["id"];



        string filename = System.IO.Path.GetFileName(f.PostedFile.FileName);
        string type = System.IO.Path.GetExtension(f.FileName).ToLower();
        // The lower-cased extension must occur somewhere in the allow_ext string read from the
        // config file.
        string exts = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
        if (!exts.Contains(type))
        {
            Helper.Result(this, "禁止上传" + type + "类型的文件");
            return;
        }

        // The returned path is used as given in the href and src of the inserted markup.
        string path = AppHelper.SaveFile(f);
        string javascript = "";
        if (Request.QueryString["t"] == "img")
        {
            // When t=img, it inserts a linked image capped at 700 pixels wide. Otherwise it
            // inserts a link whose text is the HTML-encoded file name.
            javascript = " <a target=_blank href=\"" + path + "\"> <img src=" + path + " style=\"max-width:700px;\" /></a>";
        }
        else
        {
            javascript = " <a href=\"" + path + "\">" + HttpUtility.HtmlEncode(filename) + "</a>";
        }


        // Both the markup and the editor name are JavaScript-string-encoded before they go into
        // the single-quoted arguments. The parent's layer dialogs are then closed.
        string result = "parent.tinyMCE.execCommand('mceReplaceContent',false,'" + HttpUtility.JavaScriptStringEncode(javascript) + "','" + HttpUtility.JavaScriptStringEncode(editorname) + "'   )  ; parent.layer.closeAll();";

        Page.RegisterStartupScript("uploads", "<script>" + result + "</script>");
    }
  
}
