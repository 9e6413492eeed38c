/*
 * Runs the menu scene's account, tour, company and update flows end to end. Each test builds the
 * menu hierarchy from Layout and Form, and runs against the local TourServer that SetUp points the
 * app's hosts at. A test acts through UI components (Click, Enter, dropdown values, toggles) or
 * ServerManager, then checks panels, texts and AccountManager state. Requests run asynchronously,
 * so every action that sends one is followed by Wait. Menu initialises MainMenu directly through
 * UIManager. StartMenuScene instead goes through AppController and MenuSceneController, and only
 * with it do the remembered login, update check and connection check happen. Scroller cells come
 * from prefabs that SetUp registers in Resources.Content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The menu scene's account, tour and company jobs, through ServerManager against the stand-in
/// tour server, on a menu built from the child names the panels look up.
/// </summary>
public class AccountTests
{
    // Panel, then its children as "path:kind": B button, T text, I input field, R required input
    // field, G toggle, D dropdown, C country dropdown, M image, E scroller, S slider, none plain.
    static readonly string[] Layout =
    {
        ",BlurPanel:B,InternetConnectionPanel/MajorTxt:T",
        "TopBar/NavigationButtons,BackBtn:B,HomeBtn:B,SearchField:I,SearchField/SearchBtn:B",
        "TopBar/Login,UsernameField:I,PasswordField:I,ForgotHyperText:B,SignUpHyperText:B,LoginButton:B,KeepToggle:G",
        "TopBar/Account,UsernameTxt:T,SignOutHyperText:B,SettingsDropdown:D,SettingsDropdown/UserImage:M,SettingsDropdown/UpdateDot",
        "Accordion,ScrollPanel:E,SortDropdown:D",
        "InfoPanel,Image:M,TitleText:T,SecondaryTxt:T",
        "GenericInfoPanel,Image:M,TitleTxt:T,MainTxt:T,SecondaryTxt:T,PanelBtn:B,PanelBtn/Text:T,InputField:I,YesBtn:B,NoBtn:B",
        "SignInPanel,ErrorTxt:T,UsernameField:I,PasswordField:I,LoginBtn:B,ForgotHyperText:B,SignUpHyperText:B,KeepToggle:G",
        "SignUpPanel,SignUpBtn:B",
        "CreateAdminUserPanel,CreateCompanyAdminBtn:B",
        "SettingsPanel,ErrorTxt:T,ChangePasswordBtn:B,NameField:R,CityField:I,CountryField:C,PhoneFieldCode:I,PhoneFieldNumber:I,CompanyField:I,PositionField:I,NewsToggle:G,ApplyBtn:B,ResendMailBtn:B,OpenEditCompanyPageBtn:B,TitleDropdown:D",
        "ChangePasswordPanel,ErrorTxt:T,OldPasswordField:R,NewPasswordField:R,ConfirmPasswordField:R,ApplyBtn:B,PersonalDetailsBtn:B",
        "CompanyPanel,CompanyPageScrollView:E",
        "UserAccessPanel,UserTagContent,UserScrollContent,CloseAccessPanelButton:B,AddUserField:I,RemoveUsersButton:B,AddUserButton:B,NoSuchUserError:T",
        "ApplicationSettignsPanel,AutoToggle:G,OnToggle:G,ManualToggle:G,OffToggle:G,ClearCacheButton:B,NewVersionAvailableText,UpdateNowButton:B,VersionText:T",
        "UpdateAvailablePanel,CurrentVersionText:T,LatestVersionText:T,Scroll View/Viewport/Content/UpdateNotesText:T,StronglyRequiredVersionText,AutoupdateToggle:G,UpdateNowButton:B,UpdateNextSessionButton:B,UpdateLaterButton:B",
        "UpdateDownloadProgressBar,Slider:S,DownloadStatusText:T",
    };

    /// <summary>
    /// These are the fields of the two account forms. Build adds them under both SignUpPanel and
    /// CreateAdminUserPanel, whose Layout lines hold only each panel's submit button.
    /// </summary>
    const string Form = "ErrorTxt:T,UsernameField:R,PasswordField:R,ConfirmPasswordField:R,NameField:R,EmailField:R,CityField:I,CountryField:C,PhoneFieldCode:I,PhoneFieldNumber:I,CompanyField:I,PositionField:I,TermsToggle:G,NewsToggle:G,TitleDropdown:D";

    static readonly Dictionary<char, Type> Kinds = new Dictionary<char, Type>
    {
        ['B'] = typeof(Button), ['T'] = typeof(Text), ['I'] = typeof(InputField), ['R'] = typeof(InputField), ['G'] = typeof(Toggle),
        ['D'] = typeof(Dropdown), ['C'] = typeof(Dropdown), ['M'] = typeof(Image), ['E'] = typeof(EnhancedScroller), ['S'] = typeof(Slider),
    };

    /// <summary>
    /// These are the resource paths SetUp fills, each with the cell component Prefab builds on it.
    /// Several paths reuse one entry type, and the two user access entries are plain Buttons.
    /// </summary>
    static readonly Dictionary<string, Type> Prefabs = new Dictionary<string, Type>
    {
        ["UI/TourEntry"] = typeof(TourScrollerEntry), ["UI/TourEntryExpanded"] = typeof(TourScrollerExpandedEntry),
        ["UI/CompanyEntry"] = typeof(CompanyScrollerEntry), ["UI/CompanyEntryExpanded"] = typeof(CompanyScrollerExpandedEntry),
        ["UI/SearchResultTitleEntry"] = typeof(SearchResultTitleEntry), ["UI/CompanyPageEntry"] = typeof(EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry),
        ["UI/CompanyPageTourEntry"] = typeof(TourScrollerEntry), ["UI/CompanyPageTourEntryEditMode"] = typeof(TourScrollerEntry),
        ["UI/CompanyPageTourEntryExpanded"] = typeof(TourScrollerExpandedEntry), ["UI/CompanyPageUpdateButton"] = typeof(EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry),
        ["UI/UserAccessButton"] = typeof(Button), ["UI/UserAccessTag"] = typeof(Button),
    };

    /// <summary>
    /// A fresh server is started for every test and stopped in TearDown; some tests stop it early
    /// to make requests fail.
    /// </summary>
    TourServer server;
    /// <summary>
    /// The MainMenu root from the latest Build, under which Find, Shown, Click and Cells resolve
    /// their paths.
    /// </summary>
    GameObject root;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        server = new TourServer();
        server.Start();
        // Tests append paths such as assets/harbour/ straight to BaseUrl, so it ends in a slash.
        // That slash is trimmed before the URL replaces a host name.
        string url = server.BaseUrl.TrimEnd('/');
        // The backend and update hosts both lead to the local server, and the third entry lets the
        // connection check succeed. Tests remove one entry to make that host unreachable.
        UnityWebRequest.HostMap = new Dictionary<string, string> { ["api.tourbackend.example"] = url, ["app.tourupdates.example"] = url, ["8.8.8.8"] = "127.0.0.1" };
        // Each resource path gets a newly built prefab, so cells instantiated in one test share no
        // objects with another test.
        foreach (KeyValuePair<string, Type> prefab in Prefabs)
        {
            Resources.Content[prefab.Key] = Prefab(prefab.Value);
        }
    }

    [TearDown]
    public void TearDown()
    {
        // HostMap is static, so it is cleared here, otherwise the next test would still route to a
        // stopped server's URL.
        server.Stop();
        UnityWebRequest.HostMap = null;
    }

    /// <summary>
    /// A prefab with an image and a child text; every UI field of a cell gets a child of its own.
    /// Kept inactive like an asset, so it runs no Update.
    /// </summary>
    static GameObject Prefab(Type type)
    {
        GameObject prefab = new GameObject(type.Name, typeof(RectTransform), typeof(Image));
        Component cell = prefab.AddComponent(type);
        // Public fields of type GameObject or any Component subclass are the cell's UI references.
        // Each gets a child named after the field, and a component field gets a new component of
        // exactly its declared type, so entry code reading TitleTxt or ExpandBtn finds a live
        // object.
        foreach (FieldInfo field in type.GetFields().Where(f => f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
        {
            GameObject child = TestSetup.Child(prefab.transform, field.Name);
            // The object cast lets the conditional mix its GameObject and Component branches.
            field.SetValue(cell, field.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(field.FieldType));
        }
        // The extra child named Text is the label TourAccess reads, through
        // GetComponentInChildren<Text>, on each user access button.
        TestSetup.Child(prefab.transform, "Text").AddComponent<Text>();
        prefab.SetActive(false);
        return prefab;
    }

    GameObject Build()
    {
        root = new GameObject("MainMenu", typeof(RectTransform));
        // Layout lines come first and the two form lines last, so the form fields go under panels
        // Layout already created.
        foreach (string line in Layout.Concat(new[] { "SignUpPanel," + Form, "CreateAdminUserPanel," + Form }))
        {
            string[] entries = line.Split(',');
            // An empty first entry, as in the first Layout line, puts its children straight under
            // the root.
            Transform panel = entries[0].Length > 0 ? TestSetup.Child(root.transform, entries[0]).transform : root.transform;
            foreach (string entry in entries.Skip(1))
            {
                // A plain name gives a bare child; Name:K adds the component Kinds maps K to,
                // using only the first letter of K.
                string[] parts = entry.Split(':');
                GameObject go = TestSetup.Child(panel, parts[0]);
                if (parts.Length == 1) continue;
                Component c = go.AddComponent(Kinds[parts[1][0]]);
                if (parts[1] == "C") ((Dropdown)c).options.Add(new Dropdown.OptionData("Country"));
                // Required fields get a Placeholder text ending in an asterisk and a hidden
                // ErrorBox. The sign-up form test expects that ErrorBox shown after NameField is
                // emptied and hidden once it is filled.
                if (parts[1] == "R")
                {
                    Text placeholder = TestSetup.Child(go.transform, "Placeholder").AddComponent<Text>();
                    placeholder.text = parts[0] + "*";
                    ((InputField)c).placeholder = placeholder;
                    TestSetup.Child(go.transform, "ErrorBox").SetActive(false);
                }
                // A 1000 by 100000 viewport is far taller than any list here, so the scroller
                // shows every entry as an active cell and Cells can read them all.
                if (c is EnhancedScroller) ((RectTransform)go.transform).sizeDelta = new Vector2(1000, 100000);
            }
        }
        // The scene's sort options, and its sign-in toggle to stay signed in, which starts on.
        Find<Dropdown>("Accordion/SortDropdown").AddOptions(new List<string> { "NEWEST", "RECENTLY VIEWED", "POPULAR", "COMPANIES" });
        Find<Toggle>("SignInPanel/KeepToggle").isOn = true;
        return root;
    }

    void Menu()
    {
        // No AppController or MenuSceneController is added and no frame is run, so tests using
        // Menu start signed out and sign in themselves.
        MainMenu menu = Build().AddComponent<MainMenu>();
        UIManager.Instance.Init();
        menu.Initialize();
    }

    /// <summary>
    /// Starts the menu scene the way the app does: AppController runs the scene's controller.
    /// </summary>
    void StartMenuScene()
    {
        Build().AddComponent<MainMenu>();
        root.AddComponent<MenuSceneController>();
        new GameObject("AppController").AddComponent<AppController>();
        // This frame lets the new components start; the requests they begin finish only in the
        // Wait that each caller runs next.
        Frames.Run();
    }

    /// <summary>
    /// Paths are relative to root. A missing path makes Transform.Find return null, and the
    /// GetComponent call on it throws a NullReferenceException.
    /// </summary>
    T Find<T>(string path) where T : Component { return root.transform.Find(path).GetComponent<T>(); }
    /// <summary>
    /// This uses activeSelf, not activeInHierarchy, so a child counts as shown even while its panel
    /// is hidden; the UpdateDot checks depend on the dot alone.
    /// </summary>
    bool Shown(string path) { return root.transform.Find(path).gameObject.activeSelf; }
    /// <summary>
    /// Invoking onClick directly skips the active and interactable checks a pointer click would go
    /// through.
    /// </summary>
    void Click(string path) { Find<Button>(path).onClick.Invoke(); }
    /// <summary>
    /// Setting text does not raise onEndEdit, which is why some tests invoke onEndEdit themselves.
    /// </summary>
    void Enter(string path, string text) { Find<InputField>(path).text = text; }

    /// <summary>
    /// Runs frames until every request and download has finished.
    /// </summary>
    static void Wait()
    {
        // The end of all work is detected as no GameObject named Coroutiner being left. RunUntil
        // returning false within its limit of 3000 fails the test.
        Assert.IsTrue(Frames.RunUntil(() => GameObject.Find("Coroutiner") == null, 3000));
    }

    void SignIn(string username, string password)
    {
        // Sign-in goes straight through ServerManager, not the panels. Its assert means a refused
        // sign-in stops the test here.
        ServerManager.Instance.LoginUserRequest(username, password);
        Wait();
        Assert.IsTrue(ServerManager.Instance.IsLoggedIn);
    }

    /// <summary>
    /// The shown cells of a scroller, in list order.
    /// </summary>
    List<T> Cells<T>(string scroller) where T : CellView
    {
        // One frame first lets the scroller lay out cells for data changed since the last frame.
        Frames.Run();
        // Inactive cells are included and then filtered by the cell's own active flag, which drops
        // recycled cells the scroller holds back; dataIndex restores list order.
        return root.transform.Find(scroller).GetComponentsInChildren<T>(true).Where(c => c.active).OrderBy(c => c.dataIndex).ToList();
    }

    string[] Titles(string scroller)
    {
        // TitleTxt is read by reflection, so title, tour and company cells mix in one result. A
        // search can yield a Tours title, two tours, a Companies title and one company.
        return Cells<CellView>(scroller).Select(c => TestSetup.GetField<Text>(c, "TitleTxt").text).ToArray();
    }

    /// <summary>
    /// Fills the fields the forms need for success. Secret123 is 9 characters with upper, lower and
    /// a digit, and the terms toggle is on. Sign-up still succeeds with city, company and position
    /// left empty.
    /// </summary>
    void FillForm(string panel, string username, string email, string phone)
    {
        Enter(panel + "/UsernameField", username);
        Enter(panel + "/PasswordField", "Secret123");
        Enter(panel + "/ConfirmPasswordField", "Secret123");
        Enter(panel + "/NameField", "Nina Novak");
        Enter(panel + "/EmailField", email);
        Enter(panel + "/PhoneFieldNumber", phone);
        Find<Toggle>(panel + "/TermsToggle").isOn = true;
    }

    [Test]
    public void SignInFromPanel_FillsAccountShowsAccountMenuAndRemembersLogin()
    {
        Menu();
        Enter("SignInPanel/UsernameField", "uma");
        Enter("SignInPanel/PasswordField", "User1234");
        Click("SignInPanel/LoginBtn");
        Wait();

        Assert.IsTrue(ServerManager.Instance.IsLoggedIn);
        Assert.AreEqual("Uma User", AccountManager.Instance.User.user.full_name);
        Assert.IsNotEmpty(AccountManager.Instance.User.access_token);
        Assert.AreEqual(AccountManager.UserType.USER, AccountManager.Instance.CurrentUserType);
        // The account bar replaces the login bar and the sign-in panel closes. Although the
        // username uma was typed, the bar shows the account's e-mail.
        Assert.IsTrue(Shown("TopBar/Account") && !Shown("TopBar/Login") && !Shown("SignInPanel"));
        Assert.AreEqual("uma@mail.example", Find<Text>("TopBar/Account/UsernameTxt").text);
        Assert.AreEqual(4, Find<Dropdown>("TopBar/Account/SettingsDropdown").options.Count);
        // The typed username and password are remembered because Build turns
        // SignInPanel/KeepToggle on.
        CollectionAssert.AreEqual(new[] { "uma", "User1234" }, AccountManager.Instance.GetRememberMeDetails());
    }

    [Test]
    public void SignInRefused_ShowsErrorAndStaysSignedOut()
    {
        Menu();
        Enter("TopBar/Login/UsernameField", "uma");
        Enter("TopBar/Login/PasswordField", "wrong");
        Click("TopBar/Login/LoginButton");
        Wait();

        Assert.IsFalse(ServerManager.Instance.IsLoggedIn);
        // The top bar's login reports into SignInPanel's ErrorTxt, and the expected message keeps
        // its trailing space.
        Assert.AreEqual("Sign In Error: Wrong Username or Password ", Find<Text>("SignInPanel/ErrorTxt").text);
        Assert.IsTrue(Shown("TopBar/Login"));
    }

    [Test]
    public void RememberedLogin_SignsInWhenTheMenuSceneStarts()
    {
        // Remember-me is set before the scene starts, since the start-up path is what signs in.
        // Here the e-mail serves as the login name.
        AccountManager.Instance.RememberMe = true;
        AccountManager.Instance.SetRememberMeDetails("uma@mail.example", "User1234");
        StartMenuScene();
        Wait();

        Assert.IsTrue(ServerManager.Instance.IsLoggedIn);
        Assert.IsTrue(Shown("TopBar/Account") && !Shown("SignInPanel"));
        // Start-up also fetched the tours (3 for uma) and the countries (6).
        Assert.AreEqual(3, Titles("Accordion/ScrollPanel").Length);
        Assert.AreEqual(6, AccountManager.Instance.CountryNameList.Count);
    }

    [Test]
    public void RememberedLoginRefused_ShowsOnlyTheSignInPanelWithTheError()
    {
        AccountManager.Instance.RememberMe = true;
        // The server refuses this password for uma, as it would a stale saved one.
        AccountManager.Instance.SetRememberMeDetails("uma", "Old12345");
        StartMenuScene();
        Wait();

        string[] panels = { "InternetConnectionPanel", "InfoPanel", "GenericInfoPanel", "SignUpPanel", "SignInPanel", "SettingsPanel", "ChangePasswordPanel", "CreateAdminUserPanel", "CompanyPanel", "UserAccessPanel", "ApplicationSettignsPanel" };
        // The list leaves out the top bar, the accordion and the update panels; among the rest
        // only SignInPanel may be showing.
        CollectionAssert.AreEqual(new[] { "SignInPanel" }, panels.Where(Shown));
        Assert.AreEqual("Sign In Error: Wrong Username or Password ", Find<Text>("SignInPanel/ErrorTxt").text);
    }

    [Test]
    public void SignOut_ForgetsLoginAndClearsTourList()
    {
        Menu();
        SignIn("uma", "User1234");
        Click("TopBar/Account/SignOutHyperText");
        // Sign-out is checked after a single frame rather than Wait.
        Frames.Run();

        Assert.IsFalse(ServerManager.Instance.IsLoggedIn || AccountManager.Instance.RememberMe);
        // The saved username is emptied rather than dropped, so index 0 still exists.
        Assert.IsEmpty(AccountManager.Instance.GetRememberMeDetails()[0]);
        Assert.IsTrue(Shown("TopBar/Login") && !Shown("TopBar/Account"));
        Assert.IsEmpty(Titles("Accordion/ScrollPanel"));
    }

    [Test]
    public void SignUp_RegistersTheUserWhoCanThenSignIn()
    {
        Menu();
        // Countries are fetched first so the country dropdown has entries to select.
        ServerManager.Instance.GetCountriesRequest();
        Wait();
        Click("SignInPanel/SignUpHyperText");
        FillForm("SignUpPanel", "nina", "nina@mail.example", "699111");
        // Index 2 is the country that fills PhoneFieldCode with +49 at once, with no request. The
        // created account later signs in with Germany as its country.
        Find<Dropdown>("SignUpPanel/CountryField").value = 2;
        Assert.AreEqual("+49", Find<InputField>("SignUpPanel/PhoneFieldCode").text);
        Click("SignUpPanel/SignUpBtn");
        Wait();

        Assert.IsTrue(Shown("GenericInfoPanel"));
        Assert.AreEqual("Account Created!", Find<Text>("GenericInfoPanel/TitleTxt").text);
        // The new account signs in with its e-mail and the password FillForm set.
        SignIn("nina@mail.example", "Secret123");
        Assert.AreEqual("Germany", AccountManager.Instance.User.user.country.country_name);
    }

    [Test]
    public void SignUpForm_RefusesWeakOrUnmatchedPasswordBadEmailAndEmptyRequiredFields()
    {
        Menu();
        Click("SignInPanel/SignUpHyperText");
        // nina@mail has no dot after the @, so it fails the e-mail rule, and secret123 lacks an
        // upper-case letter.
        FillForm("SignUpPanel", "nina", "nina@mail", "699111");
        Enter("SignUpPanel/PasswordField", "secret123");
        Enter("SignUpPanel/NameField", "");
        // onEndEdit is raised by hand because setting text does not raise it, and that event is
        // what shows the NameField ErrorBox.
        Find<InputField>("SignUpPanel/NameField").onEndEdit.Invoke("");
        Click("SignUpPanel/SignUpBtn");

        Assert.IsTrue(Shown("SignUpPanel/NameField/ErrorBox"));
        // All three problems are reported together, one per line, in this order.
        Assert.AreEqual("Please fill all the required fields noted by the asterisk (*).\n" +
            "Passwords needs to be 8-20 chars, combination of lower and upper case letters and numbers.\n" +
            "The e-mail you applied is invalid", Find<Text>("SignUpPanel/ErrorTxt").text);

        Enter("SignUpPanel/NameField", "Nina Novak");
        Find<InputField>("SignUpPanel/NameField").onEndEdit.Invoke("Nina Novak");
        Enter("SignUpPanel/EmailField", "nina@mail.example");
        // Secret124 is strong but differs from the confirmation Secret123, leaving only the
        // mismatch message and sending nothing.
        Enter("SignUpPanel/PasswordField", "Secret124");
        Click("SignUpPanel/SignUpBtn");
        Wait();

        Assert.IsFalse(Shown("SignUpPanel/NameField/ErrorBox"));
        Assert.AreEqual("Password has to match with the confirmed password.", Find<Text>("SignUpPanel/ErrorTxt").text);
        Assert.IsFalse(Shown("GenericInfoPanel"));
    }

    [Test]
    public void PasswordAndEmailRules()
    {
        AccountManager account = AccountManager.Instance;
        // The boundary cases: Abcdefg1 has 8 characters and Abcdefghijklmnopqrs1 has 20, so both
        // pass. Abcdef1 has 7 and Abcdefghijklmnopqrst1 has 21, so both fail.
        Assert.IsTrue(account.VerifyStrongPassword("Abcdefg1") && account.VerifyStrongPassword("Abcdefghijklmnopqrs1"));
        Assert.IsFalse(account.VerifyStrongPassword("Abcdef1") || account.VerifyStrongPassword("Abcdefghijklmnopqrst1"));
        // Each of these lacks one required class: an upper-case letter, a lower-case letter, or a
        // digit.
        Assert.IsFalse(account.VerifyStrongPassword("abcdefg1") || account.VerifyStrongPassword("ABCDEFG1") || account.VerifyStrongPassword("Abcdefgh"));

        RegexUtilities regex = new RegexUtilities();
        Assert.IsTrue(regex.IsValidEmail("ann.lee@mail.tours.example"));
        // The rejected cases are: no dot in the domain, a space, an empty local part, two @ signs,
        // and the empty string.
        Assert.IsFalse(regex.IsValidEmail("ann@mail") || regex.IsValidEmail("ann mail@x.example") || regex.IsValidEmail("@x.example") || regex.IsValidEmail("a@b@c.example") || regex.IsValidEmail(""));
    }

    [Test]
    public void SignUpRefusedByServer_ShowsWhatIsTaken()
    {
        Menu();
        Click("SignInPanel/SignUpHyperText");
        // The e-mail is uma's and the username is free, so only the e-mail is reported. The second
        // attempt swaps this: the username is taken and the e-mail is free.
        FillForm("SignUpPanel", "nina", "uma@mail.example", "699111");
        Click("SignUpPanel/SignUpBtn");
        Wait();
        Assert.AreEqual("The email has already been taken.", Find<Text>("SignUpPanel/ErrorTxt").text);

        FillForm("SignUpPanel", "uma", "nina@mail.example", "699111");
        Click("SignUpPanel/SignUpBtn");
        Wait();
        Assert.AreEqual("The Username you applied already exists", Find<Text>("SignUpPanel/ErrorTxt").text);
        Assert.IsFalse(Shown("GenericInfoPanel"));
    }

    [Test]
    public void CreateCompanyAdmin_AddsTheAdminAndRefusesATakenUsername()
    {
        Menu();
        // The countries request is not awaited on its own; SignIn's Wait covers it, since Wait
        // lasts until every request has ended.
        ServerManager.Instance.GetCountriesRequest();
        SignIn("admin", "Admin1234");
        // For this account entry 2 of the settings dropdown opens the admin creation panel; for
        // alpine_admin the same entry opens the company page.
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 2;
        Assert.IsTrue(Shown("CreateAdminUserPanel"));
        FillForm("CreateAdminUserPanel", "nina", "nina@mail.example", "699111");
        // Going to 1 and back to 0 raises the change event for index 0. A Unity dropdown set to
        // its current value raises nothing, and this one starts at 0. Index 0 gives +43.
        Find<Dropdown>("CreateAdminUserPanel/CountryField").value = 1;
        Find<Dropdown>("CreateAdminUserPanel/CountryField").value = 0;
        Assert.AreEqual("+43", Find<InputField>("CreateAdminUserPanel/PhoneFieldCode").text);
        Click("CreateAdminUserPanel/CreateCompanyAdminBtn");
        Wait();

        Assert.AreEqual("nina@mail.example", AccountManager.Instance.CompanyAdminMail);
        Assert.AreEqual("Company Admin User Created!", Find<Text>("GenericInfoPanel/TitleTxt").text);

        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 2;
        // The second admin reuses the username nina, which the first admin now holds.
        FillForm("CreateAdminUserPanel", "nina", "nina2@mail.example", "699222");
        Click("CreateAdminUserPanel/CreateCompanyAdminBtn");
        Wait();
        Assert.AreEqual("The Username you applied already exists", Find<Text>("CreateAdminUserPanel/ErrorTxt").text);

        // Only the username changes and the rest of the refused form is kept. CompanyAdminMail
        // then follows the second admin's e-mail.
        Enter("CreateAdminUserPanel/UsernameField", "nora");
        Click("CreateAdminUserPanel/CreateCompanyAdminBtn");
        Wait();
        Assert.AreEqual("nina2@mail.example", AccountManager.Instance.CompanyAdminMail);
    }

    [Test]
    public void PersonalSettings_ShowTheUserAndApplyChanges()
    {
        Menu();
        ServerManager.Instance.GetCountriesRequest();
        SignIn("uma", "User1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 1;
        Assert.IsTrue(Shown("SettingsPanel"));
        Assert.AreEqual("Uma User", Find<InputField>("SettingsPanel/NameField").text);
        // uma's country sits at index 1 of the country options.
        Assert.AreEqual(1, Find<Dropdown>("SettingsPanel/CountryField").value);
        // Neither button shows for uma, while the forgotten-password test finds ResendMailBtn
        // shown for ben.
        Assert.IsFalse(Shown("SettingsPanel/ResendMailBtn") || Shown("SettingsPanel/OpenEditCompanyPageBtn"));

        Enter("SettingsPanel/CityField", "Linz");
        Click("SettingsPanel/ApplyBtn");
        Wait();
        Assert.AreEqual("Change User Info Request", Find<Text>("InfoPanel/TitleText").text);
        Assert.AreEqual("Linz", AccountManager.Instance.User.user.city);

        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 1;
        // The count is checked after a second opening, so options that piled up on every opening
        // would fail here.
        Assert.AreEqual(7, Find<Dropdown>("SettingsPanel/CountryField").options.Count);
    }

    [Test]
    public void ChangePassword_TakesTheNewPasswordForSignIn()
    {
        Menu();
        SignIn("uma", "User1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 1;
        Click("SettingsPanel/ChangePasswordBtn");
        Enter("ChangePasswordPanel/OldPasswordField", "User1234");
        Enter("ChangePasswordPanel/NewPasswordField", "Better1234");
        Enter("ChangePasswordPanel/ConfirmPasswordField", "Better1234");
        Click("ChangePasswordPanel/ApplyBtn");
        Wait();

        Assert.AreEqual("Password Successfully Changed", Find<Text>("InfoPanel/SecondaryTxt").text);
        // IsLoggedIn is cleared first, because SignIn's final assert would otherwise pass on the
        // old session even if the new password were refused.
        ServerManager.Instance.IsLoggedIn = false;
        SignIn("uma", "Better1234");
    }

    [Test]
    public void ForgottenPasswordAndResendMail_AnswerInTheInfoPanel()
    {
        Menu();
        Click("SignInPanel/ForgotHyperText");
        // This field takes a username here; below, an e-mail with no account gets the no-match
        // message.
        Enter("GenericInfoPanel/InputField", "uma");
        Click("GenericInfoPanel/PanelBtn");
        Wait();
        Assert.AreEqual("Forgotten Account", Find<Text>("InfoPanel/TitleText").text);

        SignIn("ben", "Visitor1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 1;
        Click("SettingsPanel/ResendMailBtn");
        Enter("GenericInfoPanel/InputField", "nobody@mail.example");
        Click("GenericInfoPanel/PanelBtn");
        Wait();
        Assert.IsTrue(Shown("InfoPanel"));
        Assert.AreEqual("This email or username does not match with an account in our database.", Find<Text>("InfoPanel/SecondaryTxt").text);
    }

    [Test]
    public void TourList_ShowsTheVisibleToursSortedAndSearchResults()
    {
        Menu();
        SignIn("uma", "User1234");
        // With the sort dropdown at index 0 the tours come in the NEWEST order, and POPULAR below
        // reverses these three.
        CollectionAssert.AreEqual(new[] { "Mountain Museum", "Old Town Walk", "Harbour Plant" }, Titles("Accordion/ScrollPanel"));
        Assert.IsNotNull(Cells<TourScrollerEntry>("Accordion/ScrollPanel")[0].TourImage.sprite);

        // The enum value is used as the option index, so SortType must follow the order of the
        // options added in Build.
        Find<Dropdown>("Accordion/SortDropdown").value = (int)AccountManager.SortType.POPULAR;
        CollectionAssert.AreEqual(new[] { "Harbour Plant", "Old Town Walk", "Mountain Museum" }, Titles("Accordion/ScrollPanel"));

        // The term is typed in capitals and still finds Alpine Heritage. Results come under Tours
        // and Companies title cells, and the sort dropdown hides meanwhile.
        Enter("TopBar/NavigationButtons/SearchField", "ALPINE");
        Click("TopBar/NavigationButtons/SearchField/SearchBtn");
        Wait();
        CollectionAssert.AreEqual(new[] { "Tours", "Old Town Walk", "Mountain Museum", "Companies", "Alpine Heritage" }, Titles("Accordion/ScrollPanel"));
        Assert.IsFalse(Shown("Accordion/SortDropdown"));
        Assert.IsNotNull(AccountManager.Instance.CompanySearchResultsList[0].spriteBackground);
    }

    [Test]
    public void LocalSearch_ClearedShowsAllToursAgain()
    {
        Menu();
        SignIn("uma", "User1234");
        // The search is checked after only the frame Titles runs, with no Wait. An empty term
        // gives back the full list in its sorted order.
        AccountManager.Instance.StartSearch("old");
        AccountManager.Instance.StartSearch("");
        CollectionAssert.AreEqual(new[] { "Mountain Museum", "Old Town Walk", "Harbour Plant" }, Titles("Accordion/ScrollPanel"));
    }

    [Test]
    public void ExpandedTourAndCompany_CollapseOnTheirExpandButton()
    {
        Menu();
        SignIn("uma", "User1234");
        // Expanding swaps the tour cell for an expanded cell, and the expanded cell's own
        // ExpandBtn collapses it again.
        Cells<TourScrollerEntry>("Accordion/ScrollPanel")[0].ExpandBtn.onClick.Invoke();
        Cells<TourScrollerExpandedEntry>("Accordion/ScrollPanel")[0].ExpandBtn.onClick.Invoke();
        Assert.IsEmpty(Cells<TourScrollerExpandedEntry>("Accordion/ScrollPanel"));

        Enter("TopBar/NavigationButtons/SearchField", "coastal");
        Click("TopBar/NavigationButtons/SearchField/SearchBtn");
        Wait();
        Cells<CompanyScrollerEntry>("Accordion/ScrollPanel")[0].ExpandBtn.onClick.Invoke();
        // The company expand is followed by a Wait, unlike the tour expand, so anything it
        // requests has finished before the expanded cell is read.
        Wait();
        Cells<CompanyScrollerExpandedEntry>("Accordion/ScrollPanel")[0].ExpandBtn.onClick.Invoke();
        Assert.IsEmpty(Cells<CompanyScrollerExpandedEntry>("Accordion/ScrollPanel"));
    }

    [Test]
    public void TakeTour_SetsTheTourIndexCountsThePlayAndAsksForTheTourScene()
    {
        Menu();
        SignIn("uma", "User1234");
        bool ready = false;
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(e => ready = true);
        // Index 2 in the default order is Harbour Plant, the third tour.
        Cells<TourScrollerEntry>("Accordion/ScrollPanel")[2].ExpandBtn.onClick.Invoke();
        Cells<TourScrollerExpandedEntry>("Accordion/ScrollPanel")[0].TakeTourBtn.onClick.Invoke();
        Wait();

        Assert.IsTrue(ready);
        // The tour_index saved in PlayerPrefs indexes TourDataList.data, which is how the chosen
        // tour is found again here.
        TourData tour = AccountManager.Instance.TourDataList.data[PlayerPrefs.GetInt("tour_index")];
        Assert.AreEqual("Harbour Plant", tour.tour_name);
        Assert.AreEqual(server.BaseUrl + "assets/harbour/", tour.assets_url);
        // The tour list is fetched again, so the view count comes from the server and shows tour 4
        // at 121 after the play.
        ServerManager.Instance.GetToursRequest();
        Wait();
        Assert.AreEqual(121, AccountManager.Instance.TourDataList.data.First(t => t.tour_id == 4).view_number);
    }

    [Test]
    public void CompanyPage_OpensFromSearchWithTheCompanysTours()
    {
        Menu();
        SignIn("uma", "User1234");
        Enter("TopBar/NavigationButtons/SearchField", "coastal");
        Click("TopBar/NavigationButtons/SearchField/SearchBtn");
        Wait();
        Cells<CompanyScrollerEntry>("Accordion/ScrollPanel")[0].ExpandBtn.onClick.Invoke();
        Wait();
        Cells<CompanyScrollerExpandedEntry>("Accordion/ScrollPanel")[0].OpenCompanyPageAction.onClick.Invoke();

        Assert.IsTrue(Shown("CompanyPanel"));
        var header = Cells<EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry>("CompanyPanel/CompanyPageScrollView")[0];
        Assert.AreEqual("Coastal Industries", header.CompanyName.text);
        // EditFields stay hidden because uma is a plain user, not an admin of the company.
        Assert.IsFalse(header.EditFields.activeSelf);
        CollectionAssert.AreEqual(new[] { "Harbour Plant" }, Cells<TourScrollerEntry>("CompanyPanel/CompanyPageScrollView").Select(c => c.TitleTxt.text));
    }

    [Test]
    public void CompanyPage_OpensForACompanyWithoutACover()
    {
        Menu();
        SignIn("uma", "User1234");
        Enter("TopBar/NavigationButtons/SearchField", "coastal");
        Click("TopBar/NavigationButtons/SearchField/SearchBtn");
        Wait();
        CompanyData company = AccountManager.Instance.CompanySearchResultsList[0];
        // With the cover sprite cleared, the page must still build its header and show the company
        // name.
        company.spriteBackground = null;
        UIManager.Instance.MainMenu.ShowCompanyPagePanel(company, false);

        Assert.AreEqual("Coastal Industries", Cells<EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry>("CompanyPanel/CompanyPageScrollView")[0].CompanyName.text);
    }

    [Test]
    public void CompanyPageEdit_SendsNameAndLogoAndShowsThePageAgain()
    {
        Menu();
        SignIn("alpine_admin", "Alpine1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 2;
        var header = Cells<EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry>("CompanyPanel/CompanyPageScrollView")[0];
        // alpine_admin's own company page lists 3 tours.
        Assert.AreEqual(3, Cells<TourScrollerEntry>("CompanyPanel/CompanyPageScrollView").Count);
        Sprite logoShown = header.CompanyLogo.sprite, coverShown = header.CompanyCoverImage.sprite;
        // Both change buttons are pressed before a path is queued in NextOpenPaths, and logo and
        // cover must stay as they were.
        header.ChangeCompanyLogoBtn.onClick.Invoke();
        header.ChangeCompanyCoverBtn.onClick.Invoke();
        Assert.IsTrue(logoShown != null && header.CompanyLogo.sprite == logoShown && header.CompanyCoverImage.sprite == coverShown);

        header.CompanyNameInputField.text = "Alpine Heritage Tours";
        header.CompanyNameInputField.onEndEdit.Invoke(header.CompanyNameInputField.text);
        // A real 3 by 2 PNG goes into the temp folder; the logo sprite's 3 by 2 rect then proves
        // the file was loaded.
        string logo = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid() + ".png");
        File.WriteAllBytes(logo, new Texture2D(3, 2).EncodeToPNG());
        SFB.StandaloneFileBrowser.NextOpenPaths = new[] { logo };
        header.ChangeCompanyLogoBtn.onClick.Invoke();
        Assert.AreEqual(new Vector2(3, 2), header.CompanyLogo.sprite.rect.size);
        // The update button cell sends the new name and logo. The logo comes back as a URL under
        // the server's files/uploads/ and the page is rebuilt with the new name.
        Cells<EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry>("CompanyPanel/CompanyPageScrollView")[0].UpdateCompanyData.onClick.Invoke();
        Wait();

        CompanyData company = AccountManager.Instance.Company.company;
        Assert.AreEqual("Alpine Heritage Tours", company.name);
        StringAssert.StartsWith(server.BaseUrl + "files/uploads/", company.logoURL);
        Assert.AreEqual("Alpine Heritage Tours", Cells<EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry>("CompanyPanel/CompanyPageScrollView")[0].CompanyName.text);
    }

    [Test]
    public void TourToggles_EnableTheTourAndChangeItsVisibility()
    {
        Menu();
        SignIn("alpine_admin", "Alpine1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 2;
        List<TourScrollerEntry> tours = Cells<TourScrollerEntry>("CompanyPanel/CompanyPageScrollView");
        // Each toggle change starts its own request, and one Wait covers both. The results are
        // then read back by id: 3 for the enabled tour and 2 for the one made public.
        tours.First(t => t.TitleTxt.text == "Winter Gardens").SetTourEnabledTgl.isOn = true;
        tours.First(t => t.TitleTxt.text == "Mountain Museum").SetTourToPublicTgl.isOn = true;
        Wait();

        List<TourData> adminTours = AccountManager.Instance.AdminCompanyTours;
        Assert.AreEqual(1, adminTours.First(t => t.tour_id == 3).is_active);
        Assert.AreEqual("Public", adminTours.First(t => t.tour_id == 2).visibility[0].name);
    }

    [Test]
    public void TourAccess_ListsAddsAndRemovesUsers()
    {
        Menu();
        SignIn("alpine_admin", "Alpine1234");
        Find<Dropdown>("TopBar/Account/SettingsDropdown").value = 2;
        Cells<TourScrollerEntry>("CompanyPanel/CompanyPageScrollView").First(t => t.TitleTxt.text == "Mountain Museum").OpenUserAccessBtn.onClick.Invoke();
        Wait();
        // Lists the labels of the user buttons in UserScrollContent; each button prefab carries
        // the Text child that Prefab adds.
        Func<string[]> listed = () => root.transform.Find("UserAccessPanel/UserScrollContent").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        CollectionAssert.AreEqual(new[] { "uma@mail.example" }, listed());

        // onEndEdit with ben looks the user up before AddUserButton is pressed; afterwards the
        // list shows ben's e-mail beside uma's.
        Find<InputField>("UserAccessPanel/AddUserField").onEndEdit.Invoke("ben");
        Wait();
        Click("UserAccessPanel/AddUserButton");
        Wait();
        // AreEquivalent is used because the order of the two listed users is not checked.
        CollectionAssert.AreEquivalent(new[] { "uma@mail.example", "ben@mail.example" }, listed());
        Assert.AreEqual(2, AccountManager.Instance.UsersWithAccessToTour.Count);

        // Clicking uma's button marks it for removal, and the confirmation names the username uma
        // rather than the e-mail.
        root.transform.Find("UserAccessPanel/UserScrollContent").GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == "uma@mail.example").onClick.Invoke();
        Click("UserAccessPanel/RemoveUsersButton");
        Assert.AreEqual("uma", Find<Text>("GenericInfoPanel/MainTxt").text);
        Click("GenericInfoPanel/YesBtn");
        Wait();
        CollectionAssert.AreEqual(new[] { "ben@mail.example" }, listed());
        Assert.AreEqual("ben", AccountManager.Instance.UsersWithAccessToTour.Single().username);
    }

    [Test]
    public void AppUpdateCheck_ShowsTheNewerVersionFromTheUpdateHost()
    {
        StartMenuScene();
        Wait();

        Assert.IsTrue(Shown("UpdateAvailablePanel") && Shown("TopBar/Account/SettingsDropdown/UpdateDot"));
        Assert.AreEqual("Latest version: 1.2.0.0", Find<Text>("UpdateAvailablePanel/LatestVersionText").text);
        Assert.IsTrue(Shown("SignInPanel"));
    }

    [Test]
    public void AppUpdateCheck_WithTheUpdateHostUnreachableOffersNoUpdate()
    {
        // Without its mapping the update host can't be reached; the check must then log no
        // exception and show no dot.
        UnityWebRequest.HostMap.Remove("app.tourupdates.example");

        Assert.IsEmpty(TestSetup.ExceptionsLoggedBy(() => { StartMenuScene(); Wait(); }));
        Assert.IsFalse(Shown("TopBar/Account/SettingsDropdown/UpdateDot"));
        Assert.IsTrue(Shown("SignInPanel"));
    }

    [Test]
    public void AppUpdate_AFailedDownloadHidesTheProgressBarAndKeepsTheAppOpen()
    {
        StartMenuScene();
        Wait();
        // The server is stopped only after the update check, so it is the download started by
        // UpdateNowButton that fails.
        server.Stop();
        Click("UpdateAvailablePanel/UpdateNowButton");
        Wait();

        // The progress bar hides again and QuitRequested stays false, so the app does not quit
        // after the failure.
        Assert.IsFalse(Shown("UpdateDownloadProgressBar") || Application.QuitRequested);
    }

    [Test]
    public void LostConnection_ShowsThePanelAndRetriesUntilTheServerAnswers()
    {
        // Without this mapping the connection check can't reach its host, so the menu reports no
        // internet connection.
        UnityWebRequest.HostMap.Remove("8.8.8.8");
        StartMenuScene();
        // A fixed five frames are run rather than Wait, since retries keep going while the host
        // stays unreachable.
        Frames.Run(5);
        Assert.IsTrue(Shown("InternetConnectionPanel"));
        StringAssert.StartsWith("Internet connection not detected! Retrying", Find<Text>("InternetConnectionPanel/MajorTxt").text);

        UnityWebRequest.HostMap["8.8.8.8"] = "127.0.0.1";
        // Restoring the mapping lets a later retry succeed within RunUntil's limit of 2000, after
        // which the panel hides and the sign-in panel opens.
        Assert.IsTrue(Frames.RunUntil(() => !Shown("InternetConnectionPanel"), 2000));
        Assert.IsTrue(ServerManager.Instance.IsOnline && Shown("SignInPanel"));
    }
}
