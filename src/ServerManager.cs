/*
 * Talks to the tour back end over HTTP for sign-in, registration, account changes, tour lists,
 * search, company pages and tour access. Each public request starts a coroutine through
 * Coroutiner, and all of them funnel into SendRequest. SendRequest appends the path to SERVER_URL,
 * adds the bearer token once IsLoggedIn is set, and routes the reply to a network-failure,
 * HTTP-error or success branch. Success callbacks parse JSON with Read, store the results in
 * AccountManager.Instance, then call MainMenu through UIManager to redraw. IsOnline is shared
 * state: SendRequest clears it on a network error, Update then shows the connection panel, and
 * only PingServer sets it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Client of the tour back end. Each request runs as a coroutine through Coroutiner, sends JSON
/// and reads the reply with Newtonsoft; after sign-in every request carries the user's access
/// token. Replies go to AccountManager and to the MainMenu method that shows them.
/// </summary>
public class ServerManager
{
    /// <summary>
    /// Created on first access through Instance and shared by every caller afterwards.
    /// </summary>
    private static ServerManager instance;
    public static ServerManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ServerManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every request path is appended directly to this, so paths are written without a leading
    /// slash, e.g. "api/login".
    /// </summary>
    public readonly string SERVER_URL = "https://api.tourbackend.example/";

    /// <summary>
    /// Shown in place of the server's body whenever registration or admin creation gets a 409
    /// reply.
    /// </summary>
    private const string USERNAME_EXISTS_ERROR = "The Username you applied already exists";
    /// <summary>
    /// Seconds PingServer waits for an answer before giving up.
    /// </summary>
    private const float PING_TIMEOUT = 2f;

    /// <summary>
    /// Set by a successful Login; while it is true, SendRequest attaches the stored access token.
    /// Its setter is public, so it can also be cleared from outside.
    /// </summary>
    public bool IsLoggedIn { get; set; }
    public bool IsOnline { get; private set; }

    ServerManager()
    {
        // Starts true so the connection panel stays hidden until a request actually finds no
        // network.
        IsOnline = true;
    }

    /// <summary>
    /// Called each frame by the menu scene. A request that found no connection clears IsOnline, and
    /// the menu then shows the connection panel, which pings until the connection is back.
    /// </summary>
    public void Update()
    {
        // Checked every frame, so while offline the panel call repeats each frame until a ping
        // sets IsOnline again.
        if (!IsOnline)
        {
            UIManager.Instance.MainMenu.ShowInternetConnectionRequiredPanel();
        }
    }

    #region Connection
    public void CheckConnection()
    {
        // The ping's outcome overwrites IsOnline, whether it was true or false before.
        Coroutiner.StartCoroutine(PingServer("8.8.8.8"));
    }

    public IEnumerator PingServer(string host)
    {
        Ping ping = new Ping(host);
        // Time.time advances per frame, so the timeout is measured in game time and checked once
        // per frame.
        float startTime = Time.time;
        while (!ping.isDone && Time.time - startTime < PING_TIMEOUT)
        {
            yield return null;
        }
        // Online only if the ping finished within PING_TIMEOUT and gave a non-negative time; a
        // ping still running at the timeout leaves isDone false, so IsOnline becomes false.
        IsOnline = ping.isDone && ping.time >= 0;
    }
    #endregion

    #region Account
    public void LoginUserRequest(string username, string password)
    {
        Coroutiner.StartCoroutine(Login(username, password, true));
    }

    public void LoginUserRequestForSingleTour(string username, string password)
    {
        // The flag chooses the path in Login: true for the menu, false for the single-tour
        // sign-in.
        Coroutiner.StartCoroutine(Login(username, password, false));
    }

    /// <summary>
    /// The menu's sign-in also stores the details when remember me is on, shows the account menu
    /// and asks for the tours; the kiosk's sign-in only signs in.
    /// </summary>
    private IEnumerator Login(string username, string password, bool toMenu)
    {
        // Login yields on SendRequest directly rather than starting another coroutine, so it ends
        // only after a callback has run. The anonymous type's property names become the JSON keys
        // "username" and "password".
        yield return SendRequest("POST", "api/login", Json(new { username, password }), text =>
        {
            User user = Read<User>(text);
            AccountManager.Instance.User = user;
            AccountManager.Instance.CurrentUserType = GetUserType(user.user.roles);
            // A user with no company gets an empty CompanyData, so later reads of Company.company
            // do not meet null.
            AccountManager.Instance.Company = new Company { company = user.user.myCompany ?? new CompanyData() };
            // Set after the user is stored, so the requests started below, such as
            // GetToursRequest, already send the token.
            IsLoggedIn = true;
            if (!toMenu)
            {
                return;
            }

            if (AccountManager.Instance.RememberMe)
            {
                AccountManager.Instance.SetRememberMeDetails(username, password);
            }
            MainMenu menu = UIManager.Instance.MainMenu;
            menu.ShowTopBarAccount();
            menu.HideAllPanels();
            menu.PopulateSettingsDropdown();
            // GetToursRequest starts its own coroutine, so the tour list loads alongside the admin
            // requests below rather than before them.
            GetToursRequest();
            // A company admin's page opens in edit mode with all of the company's tours.
            if (AccountManager.Instance.CurrentUserType == AccountManager.UserType.COMPANY_ADMIN)
            {
                Coroutiner.StartCoroutine(GetCompanyImages(AccountManager.Instance.Company.company));
                Coroutiner.StartCoroutine(GetAdminCompanyTours());
            }
        }, (code, text) =>
        {
            // Only HTTP errors reach here; a network failure clears IsOnline instead and shows no
            // sign-in error.
            if (toMenu)
            {
                UIManager.Instance.MainMenu.SetSignInError(ReadError(text));
            }
            else
            {
                Debug.Log(ReadError(text));
            }
        });
    }

    /// <summary>
    /// The first of the user's roles that is named like a user type, e.g. "COMPANY_ADMIN".
    /// </summary>
    private static AccountManager.UserType GetUserType(List<Role> roles)
    {
        AccountManager.UserType type;
        // Roles are tried in list order and names that are not UserType members are skipped;
        // Enum.TryParse here is case-sensitive, so "company_admin" would not match.
        foreach (Role role in roles)
        {
            if (Enum.TryParse(role.Name, out type))
            {
                return type;
            }
        }
        // Reached when the list is empty or no role name matches.
        return AccountManager.UserType.NONE;
    }

    public void RegisterUserRequest(UserData userData)
    {
        Coroutiner.StartCoroutine(SendRequest("POST", "api/register", Json(userData), text =>
        {
            UIManager.Instance.MainMenu.ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.AccountCreated);
        }, (code, text) =>
        {
            UIManager.Instance.MainMenu.ShowAndEditErrorMsg(ReadRegisterError(code, text));
        }));
    }

    public void CreateCompanyAdminUserRequest(UserData userData)
    {
        Coroutiner.StartCoroutine(SendRequest("POST", "api/company-admins", Json(userData), text =>
        {
            AccountManager.Instance.CompanyAdminMail = userData.email;
            UIManager.Instance.MainMenu.ShowGenericInfoPanel(GenericInfoPanelComponent.GenericInfoPanelType.CompanyAdminCreated);
        }, (code, text) =>
        {
            // For a taken username, the menu first runs its username check on the submitted name,
            // and then the error text is shown.
            if (code == 409)
            {
                UIManager.Instance.MainMenu.CheckUsername(userData.username);
            }
            UIManager.Instance.MainMenu.ShowAndEditCreateAdminErrorMsg(ReadRegisterError(code, text));
        }));
    }

    /// <summary>
    /// 409 says the username is taken, 422 lists what is wrong with the e-mail and the phone number.
    /// </summary>
    private static string ReadRegisterError(long code, string text)
    {
        if (code == 409)
        {
            return USERNAME_EXISTS_ERROR;
        }
        if (code != 422)
        {
            return ReadError(text);
        }
        Errors errors = Read<RegisterErrors>(text).errors;
        // E-mail messages come first, then phone messages, one per line; a missing list counts as
        // empty. For example, email ["taken"] with no phone list gives "taken", and both missing
        // give an empty string.
        return string.Join("\n", (errors.email ?? new List<string>()).Concat(errors.phone_number ?? new List<string>()));
    }

    public void UpdateCredentialsRequest(UserData userData)
    {
        Coroutiner.StartCoroutine(SendRequest("PUT", "api/user", Json(userData), text =>
        {
            // Only the reply's inner user record is passed on to AccountManager.
            AccountManager.Instance.UpdateUserData(Read<User>(text).user);
            UIManager.Instance.MainMenu.ShowInfoPanel(InfoPanelComponent.InfoPanelType.ChangeUserInfo);
        }));
    }

    public void UpdatePasswordRequest(string oldPassword, string newPassword, string confirmPassword)
    {
        // The anonymous property names are the JSON keys the server reads.
        var body = new { old_password = oldPassword, password = newPassword, password_confirmation = confirmPassword };
        Coroutiner.StartCoroutine(SendRequest("PUT", "api/user/password", Json(body), text =>
        {
            UIManager.Instance.MainMenu.ShowInfoPanel(InfoPanelComponent.InfoPanelType.ChangePassword);
        }));
    }

    public void ForgotPasswordRequest(string login)
    {
        Coroutiner.StartCoroutine(SendRequest("POST", "api/password/forgot", Json(new { login }), text =>
        {
            UIManager.Instance.MainMenu.ShowInfoPanel(InfoPanelComponent.InfoPanelType.ResetPassword);
        }, (code, text) =>
        {
            // Any HTTP error, whatever its code, shows the same panel.
            UIManager.Instance.MainMenu.ShowInfoPanel(InfoPanelComponent.InfoPanelType.NotMatchError);
        }));
    }

    public void ResendConfirmationMailRequest(string email)
    {
        // With no success callback, only an HTTP error shows a panel; success and network failure
        // show nothing here.
        Coroutiner.StartCoroutine(SendRequest("POST", "api/email/resend", Json(new { email }), null, (code, text) =>
        {
            UIManager.Instance.MainMenu.ShowInfoPanel(InfoPanelComponent.InfoPanelType.NotMatchError);
        }));
    }

    public void GetCountriesRequest()
    {
        Coroutiner.StartCoroutine(SendRequest("GET", "api/countries", null, text =>
        {
            AccountManager account = AccountManager.Instance;
            account.CountryDataList = Read<AllCountryData>(text);
            account.CountryList = account.CountryDataList.data;
            // The name list keeps CountryList's order, so one index refers to the same country in
            // both.
            account.CountryNameList = account.CountryList.ConvertAll(country => country.country_name);
        }));
    }
    #endregion

    #region Tours
    public void GetToursRequest()
    {
        Coroutiner.StartCoroutine(GetTours());
    }

    private IEnumerator GetTours()
    {
        // Waits for the list and its logos first; if the request failed, the lists already held
        // are sorted and shown again.
        yield return GetTourListRequest();
        // The list is shown sorted the way the accordion's dropdown is set.
        MainMenu menu = UIManager.Instance.MainMenu;
        AccountManager.Instance.SortTourList((AccountManager.SortType)menu.GetSortValue());
        menu.UpdateTourList();
    }

    public IEnumerator GetTourListRequest()
    {
        AllTourData tours = null;
        // tours stays null unless a 2xx reply arrived, and then AccountManager is left unchanged.
        yield return SendRequest("GET", "api/tours", null, text => tours = Read<AllTourData>(text));
        if (tours == null)
        {
            yield break;
        }
        // Logos load one after another before the list is stored, so the stored entries already
        // have their load attempt done.
        yield return GetTourLogos(tours.data);
        AccountManager.Instance.TourDataList = tours;
        // SortedDataList gets its own list object, so replacing TourDataList later, as a search
        // does, leaves it intact.
        AccountManager.Instance.SortedDataList = new List<TourData>(tours.data);
    }

    /// <summary>
    /// The found tours take the place of the tour list, while SortedDataList keeps the full list
    /// for when the search is cleared.
    /// </summary>
    public void GetTourSearchResults(string text)
    {
        // Escaping keeps spaces or "&" in the text from breaking the URL; the same
        // "search?query=..." tail is used for both the tour and the company search.
        Coroutiner.StartCoroutine(GetSearchResults("search?query=" + UnityWebRequest.EscapeURL(text)));
    }

    private IEnumerator GetSearchResults(string query)
    {
        AllTourData tours = null;
        AllCompanyData companies = null;
        yield return SendRequest("GET", "api/tours/" + query, null, text => tours = Read<AllTourData>(text));
        yield return SendRequest("GET", "api/companies/" + query, null, text => companies = Read<AllCompanyData>(text));
        // Both searches must succeed; if either fails nothing is stored and the previous list
        // stays shown.
        if (tours == null || companies == null)
        {
            yield break;
        }
        yield return GetTourLogos(tours.data);
        foreach (CompanyData company in companies.data)
        {
            // Each company's images load in turn; a failed image only leaves that sprite unset.
            yield return GetCompanyImages(company);
        }

        AccountManager.Instance.TourDataList = tours;
        AccountManager.Instance.CompanySearchResultsList = companies.data;
        MainMenu menu = UIManager.Instance.MainMenu;
        // The sort dropdown is disabled while search results are shown.
        menu.EnableAccordionDropdown(false);
        menu.UpdateTourList(true);
        menu.UpdateCompanyList();
    }

    public void GetCompanyTours(int companyId)
    {
        Coroutiner.StartCoroutine(SendRequest("GET", "api/companies/" + companyId + "/tours", null, text =>
        {
            // Both the whole reply and its data list are stored; nothing is redrawn here.
            AccountManager.Instance.CompanyToursDataList = Read<AllTourData>(text);
            AccountManager.Instance.CompanyTours = AccountManager.Instance.CompanyToursDataList.data;
        }));
    }

    private IEnumerator GetAdminCompanyTours()
    {
        // The path uses the signed-in admin's company id, so this must only run after Login has
        // filled Company.
        yield return SendRequest("GET", "api/companies/" + AccountManager.Instance.Company.company.company_id + "/tours", null, text =>
        {
            AccountManager.Instance.AdminCompanyTours = Read<AllTourData>(text).data;
        });
    }

    /// <summary>
    /// Fetches the tour's entry afresh; it replaces the listed one, or joins the list when the tour
    /// was picked from a company page. tour_index tells the tour scene which entry to load.
    /// </summary>
    public void GetToursUrlRequest(int tourId)
    {
        Coroutiner.StartCoroutine(SendRequest("GET", "api/tours/" + tourId, null, text =>
        {
            TourData tour = Read<SingleTourData>(text).data;
            List<TourData> tours = AccountManager.Instance.TourDataList.data;
            int index = AccountManager.Instance.GetTourIndexFromID(tourId);
            // A negative index means the tour is not listed. For example, with 3 listed tours the
            // fetched one is added and index becomes 3.
            if (index < 0)
            {
                tours.Add(tour);
                index = tours.Count - 1;
            }
            else
            {
                tours[index] = tour;
            }
            // PlayerPrefs keeps the value across the scene change requested below.
            PlayerPrefs.SetInt("tour_index", index);
            // Raised only on success, so a failed fetch leaves the scene as it is.
            EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
        }));
    }

    /// <summary>
    /// Counts the play on the server.
    /// </summary>
    public void PlayTourCall(int tourId)
    {
        // No callbacks: the reply and any HTTP error are ignored, and only a network failure has
        // an effect, clearing IsOnline.
        Coroutiner.StartCoroutine(SendRequest("POST", "api/tours/" + tourId + "/play", null, null));
    }

    public void GetTourStartRequest(int tourId)
    {
        // Both requests start at once, and neither waits for the other.
        PlayTourCall(tourId);
        GetToursUrlRequest(tourId);
    }
    #endregion

    #region Company and access
    public void UpdateCompanyDataRequest(CompanyData companyData)
    {
        Coroutiner.StartCoroutine(UpdateCompany(companyData));
    }

    /// <summary>
    /// The texts go first and chosen images after them; the page is shown again from the last
    /// reply.
    /// </summary>
    private IEnumerator UpdateCompany(CompanyData companyData)
    {
        Company company = null;
        // Only the texts go as JSON; the image fields hold local file paths and are uploaded
        // separately as a form.
        var body = new { companyData.name, companyData.about_us };
        yield return SendRequest("PUT", "api/companies/" + companyData.company_id, Json(body), text => company = Read<Company>(text));
        if (company == null)
        {
            // A failed text update stops here, so no images are uploaded.
            yield break;
        }
        // With no image path, the text reply is applied; otherwise the image upload's reply is
        // applied and the text reply is not used.
        if (string.IsNullOrEmpty(companyData.logoURL) && string.IsNullOrEmpty(companyData.background_photo_url))
        {
            AccountManager.Instance.UpdateCompanyData(company.company);
        }
        else
        {
            yield return UpdateCompanyImages(companyData);
        }
    }

    /// <summary>
    /// Uploads the image files whose local paths are in logoURL and background_photo_url.
    /// </summary>
    public IEnumerator UpdateCompanyImages(CompanyData companyData)
    {
        WWWForm form = new WWWForm();
        AddImage(form, "logo", companyData.logoURL);
        AddImage(form, "background_photo", companyData.background_photo_url);
        // The form's bytes are sent raw with the form's own multipart Content-Type, which names
        // the boundary the body uses.
        UploadHandler upload = new UploadHandlerRaw(form.data) { contentType = form.headers["Content-Type"] };
        yield return SendRequest("POST", "api/companies/" + companyData.company_id + "/images", upload, text =>
        {
            AccountManager.Instance.UpdateCompanyData(Read<Company>(text).company);
        });
    }

    private static void AddImage(WWWForm form, string field, string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            // The whole file is read into memory; a missing file throws here and the coroutine
            // ends before any request is sent.
            form.AddBinaryData(field, File.ReadAllBytes(path), Path.GetFileName(path));
        }
    }

    public void UpdateTourEnableDisableOption(int tourId, int status)
    {
        Coroutiner.StartCoroutine(UpdateAdminTour("api/tours/" + tourId + "/status", new { is_active = status }));
    }

    public void UpdateTourVisibilityOption(int tourId, int option)
    {
        Coroutiner.StartCoroutine(UpdateAdminTour("api/tours/" + tourId + "/visibility", new { visibility = option }));
    }

    /// <summary>
    /// The company's tours are fetched again, so the edit page shows the change when it opens next.
    /// </summary>
    private IEnumerator UpdateAdminTour(string path, object body)
    {
        // The tour list is fetched again whether the PUT succeeded or not, since SendRequest
        // returns the same way in both cases.
        yield return SendRequest("PUT", path, Json(body), null);
        yield return GetAdminCompanyTours();
    }

    /// <summary>
    /// A refresh follows a change the access panel has drawn already, so only the list is renewed.
    /// </summary>
    public void GetUsersBasedOnTourID(int tourId, bool refresh = false)
    {
        Coroutiner.StartCoroutine(SendRequest("GET", "api/tours/" + tourId + "/users", null, text =>
        {
            AccountManager.Instance.UsersWithAccessToTour = Read<AllUserData>(text).data;
            // With refresh set, only the stored list changes and the panel is not rebuilt.
            if (!refresh)
            {
                UIManager.Instance.MainMenu.PopulateUserAccessPanel();
            }
        }));
    }

    public void GetUserFromSearch(string text)
    {
        // The callback's parameter is named reply because text is already the search string.
        Coroutiner.StartCoroutine(SendRequest("GET", "api/users/search?query=" + UnityWebRequest.EscapeURL(text), null, reply =>
        {
            AccountManager.Instance.UserFromSearch = Read<AllUserData>(reply);
            UIManager.Instance.MainMenu.PopulateUserTag();
        }));
    }

    public void GiveTourAccessToUsers(int tourId, int[] userIds)
    {
        // userIds serialises as a JSON array under "user_ids".
        Coroutiner.StartCoroutine(SendRequest("POST", "api/tours/" + tourId + "/users", Json(new { user_ids = userIds }), text =>
        {
            UIManager.Instance.MainMenu.AddNewUsersToAccessScroll();
        }));
    }

    public void DeleteTourAccessFromUsers(int tourId, int[] userIds)
    {
        // Removal is a POST to the "remove" path with the same body shape as granting access.
        Coroutiner.StartCoroutine(SendRequest("POST", "api/tours/" + tourId + "/users/remove", Json(new { user_ids = userIds }), text =>
        {
            UIManager.Instance.MainMenu.RemoveUsersFromAccessScroll();
        }));
    }
    #endregion

    #region Requests
    /// <summary>
    /// Sends one request. onSuccess gets the body of a 2xx reply and onError the code and body of
    /// any other; a request that finds no connection clears IsOnline instead.
    /// </summary>
    private IEnumerator SendRequest(string method, string path, UploadHandler upload, Action<string> onSuccess, Action<long, string> onError = null)
    {
        // The using block disposes the request and its handlers when it ends; upload may be null
        // for requests without a body.
        using (UnityWebRequest www = new UnityWebRequest(SERVER_URL + path, method, new DownloadHandlerBuffer(), upload))
        {
            if (IsLoggedIn)
            {
                // The token is read from the stored user on each call, so a new sign-in takes
                // effect on the next request.
                www.SetRequestHeader("Authorization", "Bearer " + AccountManager.Instance.User.access_token);
            }
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log(www.error);
                // onError is not called here, so the caller's error handling is skipped and Update
                // shows the connection panel instead.
                IsOnline = false;
            }
            else if (www.isHttpError)
            {
                Debug.Log(www.error + " " + www.downloadHandler.text);
                // onError is optional, so an HTTP error with no handler is only logged.
                if (onError != null)
                {
                    onError(www.responseCode, www.downloadHandler.text);
                }
            }
            else if (onSuccess != null)
            {
                onSuccess(www.downloadHandler.text);
            }
        }
    }

    private static UploadHandler Json(object body)
    {
        // Null members are left out, so a partly filled object such as UserData sends only the
        // fields that are set.
        string json = JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        return new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)) { contentType = "application/json" };
    }

    private static T Read<T>(string text)
    {
        return JsonConvert.DeserializeObject<T>(text);
    }

    private static string ReadError(string text)
    {
        // Expects the error body to carry a string member named "errors".
        return Read<ErrorData>(text).errors;
    }

    private IEnumerator GetTourLogos(List<TourData> tours)
    {
        foreach (TourData tour in tours)
        {
            // Each loop pass gets its own tour variable, so each sprite is assigned to the tour it
            // was fetched for.
            yield return GetSprite(tour.company_logo, sprite => tour.spriteLogo = sprite);
        }
    }

    private IEnumerator GetCompanyImages(CompanyData company)
    {
        yield return GetSprite(company.logoURL, sprite => company.spriteLogo = sprite);
        yield return GetSprite(company.background_photo_url, sprite => company.spriteBackground = sprite);
    }

    private IEnumerator GetSprite(string url, Action<Sprite> onSprite)
    {
        // A null or empty URL is skipped, leaving the sprite as it was.
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            yield return www.SendWebRequest();
            // On failure onSprite is not called, so the target keeps its previous sprite.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
                yield break;
            }
            Texture2D texture = DownloadHandlerTexture.GetContent(www);
            // The sprite covers the whole texture, with its pivot at the centre.
            onSprite(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }
    }
    #endregion
}
