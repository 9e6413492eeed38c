/*
 * Holds the signed-in account's session state in one lazily created instance. This state covers
 * the user and company records, the tour, company, user and country collections, and a few flags
 * kept in PlayerPrefs. Profile edits are merged field by field into the existing User and Company
 * objects, and a company edit then hands the merged record to the main menu. Tour browsing works
 * on SortedDataList: StartSearch refills it from TourDataList.data, either filtered by name or in
 * full, and SortTourList reorders it in place. A search should therefore run before a sort, so the
 * sort sees the current results. ClearSearch connects the search back to the menu's chosen sort
 * and redraws the list.
 */
using System.Collections.Generic;
using UnityEngine;

  public class AccountManager {
    #region Singleton
    private static AccountManager s_Instance;
    /// <summary>
    /// The first read builds the instance, which also runs the crash-report check in the
    /// constructor.
    /// </summary>
    public static AccountManager Instance {
      get {
        if (s_Instance == null) {
          s_Instance = new AccountManager ();
        }
        return s_Instance;
      }
    }
    #endregion

    #region Constants
    /// <summary>
    /// These strings are PlayerPrefs keys, so changing one leaves values saved under the old key
    /// unread.
    /// </summary>
    const string REMEMBER_ME = "Remeber_Login";
    const string SAVED_USERNAME = "Saved_Username";
    const string SAVED_PASSWORD = "Saved_Password";
    const string IS_UPDATE_AVAILABLE = "UpdateAvailable";
    const string IS_USING_CACHE = "Using_Cache";
    #endregion

    public List<VersionNotes> PatchNotesList;
    public string OathToken;          //Token received after user logs in. Used for API calls
    public string CompanyAdminMail;

    public User User { get; set; }    //Class to store single user data
    public UserType CurrentUserType { get; set; }
    public Company Company { get; set; }  //Class to store single company data
    public AllTourData TourDataList { get; set; } //Class to store tons of tour data
    public AllTourData CompanyToursDataList { get; set; }
    public AllCompanyData CompanyDataList { get; set; }
    public AllUserData UsersDataList { get; set; }
    public AllUserData UserFromSearch { get; set; }
    public AllCountryData CountryDataList { get; set; }
    public List<TourData> SortedDataList { get; set; }
    public List<TourData> FilteredList { get; set; }
    public List<CompanyData> CompanySearchResultsList { get; set; }
    public List<UserData> UsersWithAccessToTour { get; set; }
    public List<TourData> AdminCompanyTours { get; set; }
    public List<TourData> CompanyTours { get; set; }
    public List<Country> CountryList { get; set; }
    public List<string> CountryNameList { get; set; }

    /// <summary>
    /// Stored as an int because PlayerPrefs has no bool type; a key never set reads as 0, so each
    /// of these flags defaults to false.
    /// </summary>
    public bool RememberMe {
      get { return PlayerPrefs.GetInt (REMEMBER_ME) == 1; }
      set { PlayerPrefs.SetInt (REMEMBER_ME, value ? 1 : 0); }
    }

    public bool IsUsingCache {
      get { return PlayerPrefs.GetInt (IS_USING_CACHE) == 1; }
      set { PlayerPrefs.SetInt (IS_USING_CACHE, value ? 1 : 0); }
    }

    public bool IsUpdateAvaialble {
      get { return PlayerPrefs.GetInt (IS_UPDATE_AVAILABLE) == 1; }
      set { PlayerPrefs.SetInt (IS_UPDATE_AVAILABLE, value ? 1 : 0); }
    }

    public enum UserType {
      NONE,
      MELSABEX_ADMIN,
      COMPANY_ADMIN,
      USER,

    }

    public enum SortType {
      NEWEST,
      RECENTLY_VIEWED,
      POPULAR,
      COMPANIES,
    }

    public enum SettingsType {
      BLANK,
      PERSONAL_SETTINGS,
      COMPANY_SETTINGS,
      CREATE_COMPANY_ADMIN,
      APPLICATION_SETTINGS,
      ______,
    }

    /// <summary>
    /// The constructor is private, so Instance is the only way to get one. UserFromSearch and
    /// CountryDataList are not created here and stay null until assigned elsewhere.
    /// </summary>
    AccountManager () {
      User = new User ();
      Company = new Company ();
      TourDataList = new AllTourData ();
      CompanyToursDataList = new AllTourData ();
      SortedDataList = new List<TourData> ();
      FilteredList = new List<TourData> ();
      CompanyDataList = new AllCompanyData ();
      UsersDataList = new AllUserData ();
      CompanySearchResultsList = new List<CompanyData> ();
      UsersWithAccessToTour = new List<UserData> ();
      CompanyTours = new List<TourData> ();
      AdminCompanyTours = new List<TourData> ();
      CountryList = new List<Country> ();
      CountryNameList = new List<string> ();

      // If the previous run left a crash report, its text is mailed and all stored reports are
      // removed, so the same crash is not sent again on the next start. The send is synchronous,
      // so the first Instance access waits for it, and an exception from it leaves Instance before
      // RemoveAll runs.
      if (UnityEngine.CrashReport.lastReport != null) {
        Debug.Log ("Reporting Crash");
        EmailManager.SendEmail (UnityEngine.CrashReport.lastReport.text, new string[] { "crashlog@crashreports.example" });
        UnityEngine.CrashReport.RemoveAll ();
      }
    }
    /// <summary>
    /// Merges an edited profile into User.user, treating empty strings and a country_id of 0 or
    /// less as unchanged. Gender and get_news are always copied, so the caller must pass their
    /// current values even when untouched. Only country_id is taken from the country, not the rest
    /// of it.
    /// </summary>
    public void UpdateUserData (UserData newData) {
      if (!string.IsNullOrEmpty (newData.full_name)) {
        User.user.full_name = newData.full_name;
      }
      User.user.gender = newData.gender;
      if (!string.IsNullOrEmpty (newData.city)) {
        User.user.city = newData.city;
      }
      if (newData.country.country_id > 0) {
        User.user.country.country_id = newData.country.country_id;
      }
      if (!string.IsNullOrEmpty (newData.phone_number)) {
        User.user.phone_number = newData.phone_number;
      }
      if (!string.IsNullOrEmpty (newData.phone_country_code)) {
        User.user.phone_country_code = newData.phone_country_code;
      }
      if (!string.IsNullOrEmpty (newData.company)) {
        User.user.company = newData.company;
      }
      if (!string.IsNullOrEmpty (newData.position)) {
        User.user.position = newData.position;
      }
      User.user.get_news = newData.get_news;
    }

    /// <summary>
    /// Uses the same merge rule for the company: only non-empty fields replace the current ones,
    /// and then the company page is shown with the merged Company.company.
    /// </summary>
    public void UpdateCompanyData (CompanyData newData) {
      if (!string.IsNullOrEmpty (newData.name)) {
        Company.company.name = newData.name;
      }
      if (!string.IsNullOrEmpty (newData.about_us)) {
        Company.company.about_us = newData.about_us;
      }
      if (!string.IsNullOrEmpty (newData.logoURL)) {
        Company.company.logoURL = newData.logoURL;
      }
      if (!string.IsNullOrEmpty (newData.background_photo_url)) {
        Company.company.background_photo_url = newData.background_photo_url;
      }
      UnityEngine.Debug.Log ("LOGO " + Company.company.logoURL);
      UnityEngine.Debug.Log ("COVER " + Company.company.background_photo_url);
      UIManager.Instance.MainMenu.ShowCompanyPagePanel (Company.company, true);
    }

    /// <summary>
    /// Nothing here checks RememberMe, so the caller decides when credentials are saved.
    /// </summary>
    public void SetRememberMeDetails (string username, string password) {
      PlayerPrefs.SetString (SAVED_USERNAME, username);
      PlayerPrefs.SetString (SAVED_PASSWORD, password);
    }

    /// <summary>
    /// Returns the username at index 0 and the password at index 1; keys never set come back as
    /// empty strings.
    /// </summary>
    public string[] GetRememberMeDetails () {
      return new string[] { PlayerPrefs.GetString (SAVED_USERNAME), PlayerPrefs.GetString (SAVED_PASSWORD) };
    }

    // 8-20 chars with at least one lower case letter, one upper case letter and one number.
    public bool VerifyStrongPassword (string password) {
      // The lookaheads require each character class somewhere in the string, and the anchored
      // .{8,20} bounds the total length. For example, Abcdefg1 (8 chars) passes, while abcdefg1
      // fails for lack of an upper case letter. A null password makes Regex.IsMatch throw
      // ArgumentNullException.
      return System.Text.RegularExpressions.Regex.IsMatch (password, "^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9]).{8,20}$");
    }

    /// <summary>
    /// Reorders SortedDataList in place according to the chosen sort.
    /// </summary>
    public void SortTourList (SortType sortType) {
      List<TourData> noStatsList = new List<TourData> ();
      List<TourData> hasStatsList = new List<TourData> ();
      switch (sortType) {
        // Entries with no created_at are split off and appended after the dated ones, so they sit
        // at the bottom in their existing order instead of being parsed.
        case SortType.NEWEST:
          for (int i = 0; i < SortedDataList.Count; i++) {
            if (string.IsNullOrEmpty (SortedDataList[i].created_at)) {
              noStatsList.Add (SortedDataList[i]);
            } else {
              hasStatsList.Add (SortedDataList[i]);
            }
          }
          // Convert.ToDateTime uses the current culture, and a value it cannot parse throws
          // FormatException. The ordering is deferred until AddRange after Clear, which works
          // because it reads hasStatsList rather than SortedDataList.
          var sortedList = System.Linq.Enumerable.OrderByDescending (hasStatsList, (d) => System.Convert.ToDateTime (d.created_at).Ticks);
          SortedDataList.Clear ();
          SortedDataList.AddRange (sortedList);
          SortedDataList.AddRange (noStatsList);
          break;
        case SortType.POPULAR:
          // Comparing s2 to s1 gives descending views, so 50 comes ahead of 7. List.Sort is not
          // stable, so tours with equal view_number may change places.
          SortedDataList.Sort (delegate (TourData s1, TourData s2) {
            return s2.view_number.CompareTo (s1.view_number);
          });
          break;
        case SortType.RECENTLY_VIEWED:
          for (int i = 0; i < SortedDataList.Count; i++) {
            // Same split as NEWEST, using viewed_at, so never-viewed tours end up last.
            if (string.IsNullOrEmpty (SortedDataList[i].viewed_at)) {
              noStatsList.Add (SortedDataList[i]);
            } else {
              hasStatsList.Add (SortedDataList[i]);
            }
          }
          var sortedDateList = System.Linq.Enumerable.OrderByDescending (hasStatsList, (d) => System.Convert.ToDateTime (d.viewed_at).Ticks);
          SortedDataList.Clear ();
          SortedDataList.AddRange (sortedDateList);
          SortedDataList.AddRange (noStatsList);
          break;
        // COMPANIES leaves the list unchanged.
        case SortType.COMPANIES:
          break;
      }
    }

    public void StartSearch (string searchString) {
      // ToLower runs before the empty check, so a null searchString throws NullReferenceException
      // here.
      searchString = searchString.ToLower ();
      // Empty input restores the full list and reapplies the menu's sort through ClearSearch.
      // SortedDataList is a copy, so sorting never reorders TourDataList.data.
      if (string.IsNullOrEmpty (searchString)) {
        SortedDataList = new List<TourData> (TourDataList.data);
        ClearSearch ();
        return;
      }

      FilteredList.Clear ();
      for (int i = 0; i < TourDataList.data.Count; i++) {
        // Matching is a case-insensitive substring test on tour_name: sea matches both Seaside
        // Walk and Overseas.
        if (TourDataList.data[i].tour_name.ToLower ().Contains (searchString)) {
          FilteredList.Add (TourDataList.data[i]);
        }
      }
      // This branch clears company results and installs the matches unsorted; it does not touch
      // the menu.
      CompanySearchResultsList.Clear ();
      SortedDataList = new List<TourData> (FilteredList);
    }

    /// <summary>
    /// Re-enables the accordion dropdown, drops company results, sorts, and redraws the tour list.
    /// </summary>
    public void ClearSearch () {
      UIManager.Instance.MainMenu.EnableAccordionDropdown (true);
      CompanySearchResultsList = new List<CompanyData> ();
      // The menu's sort value is cast straight to SortType by position, so a value of 2 sorts by
      // POPULAR.
      SortTourList ((SortType) UIManager.Instance.MainMenu.GetSortValue ());
      UIManager.Instance.MainMenu.UpdateTourList (false);
    }

    /// <summary>
    /// A linear scan that returns the first matching index, or -1 when no tour has that id.
    /// </summary>
    public int GetTourIndexFromID (int id) {
      for (int i = 0; i < TourDataList.data.Count; i++) {
        if (TourDataList.data[i].tour_id == id) {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Searches CompanySearchResultsList, not CompanyDataList, so it only finds companies in the
    /// latest search results.
    /// </summary>
    public int GetCompanyIndexFromID (int id) {
      for (int i = 0; i < CompanySearchResultsList.Count; i++) {
        if (CompanySearchResultsList[i].company_id == id) {
          return i;
        }
      }
      return -1;
    }
  }
