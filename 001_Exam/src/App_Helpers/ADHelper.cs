using System.Collections.Generic;
using System.DirectoryServices;

/// <summary>
/// Users of the directory, read over LDAP from the address and base in the appSetting `ad_path`
/// (LDAP://host:port/base). Attributes of inetOrgPerson: uid, displayName, ou (department), o (company), title,
/// l (city), physicalDeliveryOfficeName, telephoneNumber, facsimileTelephoneNumber, mobile, mail.
/// </summary>
public class ADHelper
{
    /// <summary>The users whose account name contains the text ("" for all).</summary>
    public static List<ADUserInfo> SearchAdUsers(string name)
    {
        List<ADUserInfo> users = new List<ADUserInfo>();
        using (DirectoryEntry root = new DirectoryEntry(Helper.GetWebconfig("ad_path")))
        using (DirectorySearcher searcher = new DirectorySearcher(root, "(&(objectClass=inetOrgPerson)(uid=" + (name == "" ? "*" : "*" + name + "*") + "))"))
        {
            foreach (SearchResult r in searcher.FindAll())
            {
                users.Add(new ADUserInfo
                {
                    Username = Value(r, "uid"), DisplayName = Value(r, "displayName"), Department = Value(r, "ou"),
                    Company = Value(r, "o"), Title = Value(r, "title"), City = Value(r, "l"),
                    Office = Value(r, "physicalDeliveryOfficeName"), Tel = Value(r, "telephoneNumber"),
                    Fax = Value(r, "facsimileTelephoneNumber"), Mobile = Value(r, "mobile"), Email = Value(r, "mail")
                });
            }
        }
        return users;
    }

    static string Value(SearchResult r, string attribute)
    {
        ResultPropertyValueCollection values = r.Properties[attribute];
        return values != null && values.Count > 0 ? values[0].ToString() : "";
    }
}
