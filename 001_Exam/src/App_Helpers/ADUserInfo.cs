/// <summary>A user of the directory.</summary>
public class ADUserInfo
{
    /// <summary>
    /// ADHelper.SearchAdUsers fills each property from the first value of one LDAP attribute, this
    /// one from uid, and sets "" when the entry lacks that attribute.
    /// </summary>
    public string Username { get; set; }
    public string DisplayName { get; set; }
    /// <summary>
    /// Filled from the ou attribute.
    /// </summary>
    public string Department { get; set; }
    public string Company { get; set; }
    public string Title { get; set; }
    public string City { get; set; }
    public string Office { get; set; }
    public string Tel { get; set; }
    public string Fax { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
}
