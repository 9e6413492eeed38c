/*
 * Models user accounts: UserData holds profile, contact, role and country details plus password
 * fields and an attached CompanyData, and User pairs it with an access token. Role carries a Pivot
 * of model and role ids, and AllCountryData and AllUserData wrap lists with a success string.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserData
{
    public int user_id { get; set; }
    public string full_name { get; set; }
    public string username { get; set; }
    public string email { get; set; }
    public int gender { get; set; }
    public string city { get; set; }
    public string phone_country_code { get; set; }
    public string phone_number { get; set; }
    public string company { get; set; }
    public string position { get; set; }
    public int get_news { get; set; }
    public int activated { get; set; }
    public string created_at { get; set; }
    public string updated_at { get; set; }
    public List <Role> roles { get; set; }
    public Country country { get; set; }

    public string password { get; set; }
    public string passwordConfirmation { get; set; }
    public CompanyData myCompany { get; set; }
}

public class Role
{
    public string GuardName { get; set; }
    public string Name { get; set; }
    public string CreatedAt { get; set; }
    /// <summary>
    /// Role and Pivot ids are long, while the user and country ids are int.
    /// </summary>
    public long Id { get; set; }
    public Pivot Pivot { get; set; }
    public string UpdatedAt { get; set; }
}

public class Country
{
    public int country_id { get; set; }
    public string country_code { get; set; }
    public string country_name { get; set; }
    public string country_phone_code { get; set; }
}

public class AllCountryData
{
    public string success { get; set; }
    public List<Country> data { get; set; }
}

public class Pivot
{
    public long ModelId { get; set; }
    public long RoleId { get; set; }
}

public class User
{
    public UserData user { get; set; }
    public string access_token { get; set; }


    /// <summary>
    /// Creates user and its country up front so callers can set their fields at once; roles and
    /// myCompany stay null.
    /// </summary>
    public User()
    {
        user = new UserData();
        user.country = new Country();
    }
}

public class AllUserData
{
    public string success { get; set; }
    public List<UserData> data { get; set; }
}
