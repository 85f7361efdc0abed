using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// The accounts of users_users: reading, adding, changing and deleting them, the department list, the password reset
/// by a users_getpwd code, and signing out.
/// </summary>
public class UsersHelper
{
    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet("select * from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
    }

    /// <summary>Changes the account; an empty password keeps the current one.</summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel, string fax,
        string office, string title, string staffcode, string avtor, string sex, string intro, string mobile, string city)
    {
        DBHelper.Instance.ExeNonquery("update users_users set email=@email, department=@department, displayname=@displayname, tel=@tel, fax=@fax, office=@office, title=@title, staffcode=@staffcode, avtor=@avtor, sex=@sex, intro=@intro, mobile=@mobile, city=@city" +
            (password == "" ? "" : ", password=@password") + " where uid=@uid",
            new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@email", email),
                new SqlParameter("@department", department), new SqlParameter("@displayname", displayname), new SqlParameter("@tel", tel), new SqlParameter("@fax", fax),
                new SqlParameter("@office", office), new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@avtor", avtor),
                new SqlParameter("@sex", sex), new SqlParameter("@intro", intro), new SqlParameter("@mobile", mobile), new SqlParameter("@city", city) });
    }

    /// <summary>Adds the account and returns its uid; 0 when the user name is taken.</summary>
    public static int AddUser(string username, string password, string displayname, string office, string fax, string tel, string email, string department,
        string avtor, string sex, string title, string staffcode, string intro, string mobile, string city)
    {
        string uid = DBHelper.Instance.ExeScalar("if not exists(select * from users_users where username=@username) begin insert into users_users(username,password,displayname,office,fax,tel,email,department,avtor,sex,title,staffcode,intro,mobile,city) values(@username,@password,@displayname,@office,@fax,@tel,@email,@department,@avtor,@sex,@title,@staffcode,@intro,@mobile,@city); select SCOPE_IDENTITY() end",
            new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@displayname", displayname),
                new SqlParameter("@office", office), new SqlParameter("@fax", fax), new SqlParameter("@tel", tel), new SqlParameter("@email", email),
                new SqlParameter("@department", department), new SqlParameter("@avtor", avtor == "" ? "images/avtor.jpg" : avtor), new SqlParameter("@sex", sex),
                new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@intro", intro), new SqlParameter("@mobile", mobile),
                new SqlParameter("@city", city) });
        return uid == null ? 0 : (int)decimal.Parse(uid);
    }

    /// <summary>Deletes the account and its roles.</summary>
    public static void DeleteUser(int uid)
    {
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=@uid; delete from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", uid) });
    }

    /// <summary>Fills the list with the departments (users_dept by orderid); withAll puts an empty "全部" first.</summary>
    public static void BindDept(DropDownList ddl, bool withAll)
    {
        ddl.DataSource = DBHelper.Instance.ExeDataSet("select catname from users_dept order by orderid, id").Tables[0];
        ddl.DataTextField = ddl.DataValueField = "catname";
        ddl.DataBind();
        if (withAll) ddl.Items.Insert(0, new ListItem("全部", ""));
    }

    /// <summary>Sets the new password when the code is the user's users_getpwd code of the last day.</summary>
    public static bool GetPwd(int uid, string code, string newPwd)
    {
        SqlParameter[] ps = { new SqlParameter("@uid", uid), new SqlParameter("@display", code), new SqlParameter("@password", Helper.Encrypt(newPwd)) };
        if (DBHelper.Instance.ExeScalar("select count(*) from users_getpwd where uid=@uid and display=@display and adddate>dateadd(day,-1,getdate())", ps) == "0")
            return false;
        DBHelper.Instance.ExeNonquery("update users_users set password=@password where uid=@uid", ps);
        return true;
    }

    /// <summary>Forgets the signed-in user of this session.</summary>
    public static void Logout()
    {
        HttpContext.Current.Session.Clear();
    }
}
