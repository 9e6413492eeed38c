/*
 * Holds a company's profile fields and its logo and background sprites, a list wrapper with a
 * success string, and a company paired with a token. The URL helpers join a base with a key.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompanyData
{
    public int company_id { get; set; }
    public string name { get; set; }
    public string logoURL { get; set; }
    public string background_photo_url { get; set; }
    public string about_us { get; set; }
    public string website { get; set; }
    public int user_id { get; set; }
    public string assets_url { get; set; }
    public string videos_url { get; set; }

    public Sprite spriteLogo { get; set; }
    public Sprite spriteBackground { get; set; }

    /// <summary>
    /// Appends key with no separator, so a base of "root/" and key "a.png" give "root/a.png"; a
    /// null base yields just the key.
    /// </summary>
    public string GetAssetsURL(string key)
    {
        return assets_url + key;
    }

    public string GetVideosURL(string key)
    {
        return videos_url + key;
    }
}

public class AllCompanyData
{
    public string success { get; set; }
    public List<CompanyData> data { get; set; }
}

public class Company
{
    public CompanyData company { get; set; }
    public string token { get; set; }

    public Company()
    {
        company = new CompanyData();

    }
}
