/*
 * Models tours and their wrappers: TourData holds a tour's listing details, asset and video bases
 * and tokens, visibility entries, linked companies and a logo sprite, while SingleTourData,
 * AllTourData and AssetTokensResp pair a success string with one tour, a list or a token pair.
 * WebGLTourResponse and WebGLTourData use public Serializable fields and carry the smaller set
 * that WebGLSceneController copies into a TourData. The URL helpers join a base with a key.
 */
using System.Collections.Generic;
using UnityEngine;

public class TourData
{
    public int tour_id { get; set; }
    public string tour_name { get; set; }
    public string company { get; set; }
    public string company_logo { get; set; }
    public string website { get; set; }
    public string country { get; set; }
    public string city { get; set; }
    public string assets_url { get; set; }
    public object state { get; set; }
    public string category { get; set; }
    public string summary { get; set; }
    public string keywords { get; set; }
    public int view_number { get; set; }
    public List<Visibility> visibility { get; set; }
    public int is_active { get; set; }
    public string created_at { get; set; }
    public string updated_at { get; set; }
    public string viewed_at { get; set; }
    public string videos_url { get; set; }
    public string assets_dev_url { get; set; }
    public string assets_token { get; set; }
    public string videos_token { get; set; }
    public Sprite spriteLogo { get; set; }
    public List<TourCompany> companies { get; set; }

    /// <summary>
    /// Joins assets_url and key exactly as given, adding no slash: a base of "tours/5/" and key
    /// "map.png" give "tours/5/map.png".
    /// </summary>
    public string GetAssetsURL(string key)
    {
        return assets_url + key;
    }

    /// <summary>
    /// Uses videos_url, which WebGLSceneController sets to the same value as assets_url.
    /// </summary>
    public string GetVideosURL(string key)
    {
        return videos_url + key;
    }

    /// <summary>
    /// Joins the same way as GetAssetsURL, but on the assets_dev_url base.
    /// </summary>
    public string GetStagingAssetsURL(string key)
    {
        return assets_dev_url + key;
    }
}

public class SingleTourData
{
    public string success { get; set; }
    public TourData data { get; set; }
}

[System.Serializable]
public class WebGLTourResponse
{
    /// <summary>
    /// Deserialized with JsonConvert in WebGLSceneController, where data must be present or copying
    /// its fields throws.
    /// </summary>
    public bool success;
    public WebGLTourData data;
}

[System.Serializable]
public class WebGLTourData
{
    public string name;
    public string summary;
    public string path;
    public string assets_token;
    public string videos_token;
}


public class AllTourData
{
    public string success { get; set; }
    public List<TourData> data { get; set; }
}

public class AssetTokensResp
{
    public string success { get; set; }
    public AssetTokens data { get; set; }
}

public class AssetTokens
{
    public string assets_token { get; set; }
    public string videos_token { get; set; }
}


public class Visibility
{
    public int id { get; set; }
    public string name { get; set; }
}

public class TourCompany
{
    public string name { get; set; }
    public string website { get; set; }
    public string about_us { get; set; }
    public int company_id { get; set; }
    public string logoURL { get; set; }
    public string background_photo_url { get; set; }
}
