/*
 * Builds a company page in a scroller: a company header cell first, then one cell per tour, and in
 * edit mode an update button cell at the end. ShowCompanyPanel clears pending edits, stores the
 * company and calls PopulateCompanyPage, which empties the scroller, adds the header and then
 * calls UpdateCompanyTourList to append the tours and reload. In view mode one tour at a time can
 * be expanded, tracked by m_ExpandedIndex, and expanding or collapsing rebuilds the whole page. In
 * edit mode the header's callbacks keep the pending name, about text and image paths that
 * UpdateAll sends, while each tour's toggles send enable and visibility changes at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using SFB;
using Methanopteron.ImageSaver;

public class CompanyProfileComponent : MenuComponent
{
    private VellerelScroller m_TourScroller;
    private CompanyData m_Company;
    private Transform m_editFields;
    /// <summary>
    /// Index of the expanded tour in the current list, or -1 when none is expanded.
    /// </summary>
    private int m_ExpandedIndex = -1;
    private string m_CompanyNameEditText, m_CompanyAboutUsEditText, m_LogoPath, m_CoverPath;

    public CompanyProfileComponent(Menu menu)
    {
        p_ParentMenu = menu;

        PanelObj = menu.gameObject.transform.Find("CompanyPanel").gameObject;

        RectTransform[] components = PanelObj.GetComponentsInChildren<RectTransform>();

        // Only the object named CompanyPageScrollView is used; without it m_TourScroller stays
        // null and populating the page throws.
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].name == "CompanyPageScrollView")
            {
                EnhancedScroller scrollerComponent = components[i].gameObject.GetComponent<EnhancedScroller>();

                m_TourScroller = new VellerelScroller(scrollerComponent);
            }
        }
    }

    /// <summary>
    /// editMode picks the admin tour list instead of the public one and switches every tour to the
    /// editable cell type.
    /// </summary>
    public void UpdateCompanyTourList(bool editMode)
    {
        List<TourData> list;
        if (editMode)
        {
            list = AccountManager.Instance.AdminCompanyTours;
        }
        else
        {
            list = AccountManager.Instance.CompanyTours;
        }
         // An empty list still reloads the scroller so the header added by PopulateCompanyPage
         // shows; in edit mode a red No Tours Yet title and the update button follow it.
         if (list.Count == 0) {
            Debug.Log("NO TOURS IN THIS COMPANY");
            if (editMode)
            {
                AddHeader("<color=red>No Tours Yet</color>");
                AddUpdateButton();
            }
            m_TourScroller.Reload();
            return;
        }

        bool shouldMove = list.Count >= 0;
        for (int i = 0; i < list.Count; i++)
        {
            var tour = list[i];
            if (editMode)
            {
                // Edit mode forces the index to -1, so expanded cells never appear there.
                m_ExpandedIndex = -1;
            }
            if (i == m_ExpandedIndex)
            {
                var data = new TourScrollerExpandedData();
                data.CellView = Resources.Load<GameObject>("UI/CompanyPageTourEntryExpanded").GetComponent<TourScrollerExpandedEntry>();
                // Cell heights are fractions of screen height: on a 1080-pixel screen the expanded
                // cell is about 224 pixels, the edit cell about 356 and the plain cell about 111.
                data.Size = 0.20755345f * Screen.height;
                data.TitleTxt = tour.tour_name;
                data.LocationTxt = tour.country + ", " + tour.city + ", " + tour.category;
                data.AuthorTxt = tour.company;
                data.DescriptionTxt = tour.summary;
                data.TourSprite = m_Company.spriteLogo;

                var tourID = tour.tour_id;

                // Collapsing rebuilds the whole page through SetExpandIndex rather than changing
                // one cell.
                data.ExpandAction = () =>
                {
                    SetExpandIndex(-1, editMode);
                };
                // Taking a tour sends the tour URL request and then the play call, both with this
                // tour's id.
                data.TakeTourAction = () =>
                {
                    ServerManager.Instance.GetToursUrlRequest(tourID);
                    ServerManager.Instance.PlayTourCall(tourID);
                };

                m_TourScroller.AddItem(data, false);
            }
            else {
                var data = new TourScrollerData();
                if (editMode)
                {
                    
                    data.CellView = Resources.Load<GameObject>("UI/CompanyPageTourEntryEditMode").GetComponent<TourScrollerEntry>();
                    data.Size = 0.329429f * Screen.height;
                    data.EditFieldsActive = true;
                    data.OpenUserAccessPanel = () =>
                    {
                        // tour is declared inside the loop body, so each delegate here captures
                        // its own tour rather than the last one.
                        OpenUserAccessPanel(tour.tour_id, tour.tour_name);
                    };
                    // is_active 1 turns the enabled toggle on and 0 turns it off; any other value
                    // leaves the cell data's default.
                    switch (tour.is_active)
                    {
                        case 0:
                            data.TourIsEnabled = false;
                            break;
                        case 1:
                            data.TourIsEnabled = true;
                            break;
                        default:
                            break;
                    }
                    // The tour must have at least one visibility entry. Its id selects one of
                    // three exclusive states, 1 public, 2 selected users, 3 invisible; the
                    // matching toggle is set and the other two are made non-interactable. These
                    // ids are the option numbers the SetTourTo methods send, so a saved choice
                    // reads back into the same toggle.
                    switch (tour.visibility[0].id) {
                        case 1:
                            data.TourIsPublic = true;
                            data.InvisibleToggleInteractable = false;
                            data.SelectedUsersInteractable = false;
                            break;
                        case 2:
                            data.TourIsSelectedUsers = true;
                            data.PublicToggleInteractable = false;
                            data.InvisibleToggleInteractable = false;
                            break;
                        case 3:
                            data.TourIsInvisible = true;
                            data.SelectedUsersInteractable = false;
                            data.PublicToggleInteractable = false;
                            break;
                        default:
                            break;
                    }
                    // Each handler contacts the server only when its toggle turns on, since the
                    // SetTourTo methods return on false, but the cell's toggles are updated in
                    // both cases.
                    data.SetTourToPublic = delegate (bool x)
                    {
                        SetTourToPublic(x, tour.tour_id);
                        data.SetTogglesToPublic(x);
                    };
                    data.SetTourToInvisible = delegate (bool x)
                    {
                        SetTourToInvisible(x, tour.tour_id);
                        data.SetInvisibleToggle(x);
                    };
                    data.SetTourToSelectedUsers = delegate (bool x)
                    {
                        SetTourToSelectedUsers(x, tour.tour_id);
                        data.SetSelectedUsersToggle(x);
                    };
                    data.SetTourEnabled = delegate (bool x)
                    {
                        EnableDisableTour(x, tour.tour_id);
                        data.SetEnabledToggle(x);
                    };
                }
                else
                {
                    data.CellView = Resources.Load<GameObject>("UI/CompanyPageTourEntry").GetComponent<TourScrollerEntry>();
                    data.Size = 0.10322108f * Screen.height;

                    // i is copied because a C# for loop shares one variable across iterations;
                    // capturing it directly would give every cell the index past the end of the
                    // list.
                    var dataIndex = i;
                    data.ExpandAction = () =>
                    {
                        // Expanding removes this cell and rebuilds the whole page with this index,
                        // where the expanded branch above takes its place.
                        m_TourScroller.RemoveItem(data);
                        m_ExpandedIndex = dataIndex;
                        PopulateCompanyPage(editMode);
                    };

                }

                data.TitleTxt = tour.tour_name;
                data.LocationTxt = tour.country + ", " + tour.city + ", " + tour.category;
                data.AuthorTxt = tour.company;
                data.DescriptionTxt = tour.summary;
                data.TourSprite = m_Company.spriteLogo;
                m_TourScroller.AddItem(data, false);
            }
        }

        // The update button is appended after all tours so it sits at the bottom of the list.
        if (editMode) {
            AddUpdateButton();
        }

        Debug.Log("reload");
        m_TourScroller.Reload();

        // MoveToPrevScrollerPos is called only when some entry is expanded, the case reached after
        // an expand action rebuilds the page.
        if (m_ExpandedIndex >= 0 & shouldMove) {
            m_TourScroller.MoveToPrevScrollerPos();
        }
    }

    void AddUpdateButton() {
        var data = new EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonData();

        data.CellView = Resources.Load<GameObject>("UI/CompanyPageUpdateButton").GetComponent<EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry>();
        // Pressing the button runs UpdateAll, which sends whatever edits are pending.
        data.UpdateCompanyData = UpdateAll;

        m_TourScroller.AddItem(data, false);
    }

    void AddHeader(string title) {
        var data = new SearchResultTitleData();

        data.CellView = Resources.Load<GameObject>("UI/SearchResultTitleEntry").GetComponent<SearchResultTitleEntry>();
        data.Size = 0.07320644f * Screen.height;
        data.TitleTxt = title;

        m_TourScroller.AddItem(data, false);
        // AddHeader reloads by itself; the empty-list path reloads again after adding the update
        // button.
        m_TourScroller.Reload();
    }

    /// <summary>
    /// Passing -1 collapses; any index rebuilds the page from scratch with that tour expanded.
    /// </summary>
    public void SetExpandIndex(int i, bool editMode)
    {
        m_ExpandedIndex = i;
        PopulateCompanyPage(editMode);
    }

    /// <summary>
    /// The parent menu must be a MainMenu or the cast throws; OpenUserAccessPanel has the same
    /// requirement.
    /// </summary>
    void ShowSettingsPanel()
    {
        ((MainMenu)p_ParentMenu).ShowSettingsPanel();
    }

    Sprite OpenFileBrowserAndSaveLogo()
    {
        // Only one file can be picked; if no path comes back the method returns null and the
        // caller's ?? keeps the current sprite.
        var paths = StandaloneFileBrowser.OpenFilePanel("Select Image", "", "", false);

        if (paths.Length > 0)
        {
            m_LogoPath = paths[0];

            // The file is read and decoded at once, so the preview shows the chosen image.
            var texture = new Texture2D(2, 2);
            // The 2x2 size is only a starting point, since LoadImage resizes the texture to the
            // decoded image, so the sprite rect below covers the whole picture with a centred
            // pivot.
            texture.LoadImage(System.IO.File.ReadAllBytes(paths[0]));
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            return Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f));
        }
        return null;
    }

    Sprite OpenFileBrowserAndSaveCover()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel("Select Image", "", "", false);

        if (paths.Length > 0)
        {
            // The chosen path is kept for UpdateAll, which sends it as the background photo URL.
            m_CoverPath = paths[0];

            var texture = new Texture2D(2, 2);
            texture.LoadImage(System.IO.File.ReadAllBytes(paths[0]));
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            return Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f));
        }
        return null;
    }

    /// <summary>
    /// Stores a path in the logo or cover slot chosen by forLogo, the same slots UpdateAll reads.
    /// </summary>
    void SavePath(string filePath, bool forLogo)
    {
        if (forLogo)
        {
            m_LogoPath = filePath;
        }
        else
        {
            m_CoverPath = filePath;
        }
        Debug.Log(m_LogoPath + "  " + m_CoverPath);
    }

    public void ShowCompanyPanel(CompanyData companyData, bool editMode)
    {
        // Pending edits from a previous visit are dropped before the new company is shown.
        m_CompanyNameEditText = null;
        m_CompanyAboutUsEditText = null;
        m_LogoPath = null;
        m_CoverPath = null;

        m_Company = companyData;

        PanelObj.SetActive(true);
        PopulateCompanyPage(editMode);
    }

    public void UpdateAll()
    {
        CompanyData data = new CompanyData();

        // The id comes from the signed-in account's company, not from m_Company, so the update
        // targets the account's own company.
        data.company_id = AccountManager.Instance.Company.company.company_id;
        if (!string.IsNullOrEmpty(m_CompanyAboutUsEditText))
        {
            data.about_us = m_CompanyAboutUsEditText;
        }
        if (!string.IsNullOrEmpty(m_CompanyNameEditText))
        {
            data.name = m_CompanyNameEditText;
        }
        if (!string.IsNullOrEmpty(m_LogoPath))
        {
            data.logoURL = m_LogoPath;
        }
        if (!string.IsNullOrEmpty(m_CoverPath))
        {
            data.background_photo_url = m_CoverPath;
        }

        // A name or about text change sends one full update with any image paths included and then
        // clears every pending field; with only image paths the images go through a coroutine and
        // the paths stay pending.
        if (!string.IsNullOrEmpty(data.about_us) || !string.IsNullOrEmpty(data.name))
        {
            Debug.Log("SEnding :" + data.logoURL + " " + data.background_photo_url);
            ServerManager.Instance.UpdateCompanyDataRequest(data);
            m_CompanyAboutUsEditText = null;
            m_CompanyNameEditText = null;

            m_LogoPath = null;
            m_CoverPath = null;
        }
        else if (!string.IsNullOrEmpty(data.logoURL) || !string.IsNullOrEmpty(data.background_photo_url)) {
            Debug.Log("UPDATE ONLY IMAGES");
            Coroutiner.StartCoroutine(ServerManager.Instance.UpdateCompanyImages(data));
        }


    }

    public void PopulateCompanyPage(bool editMode)
    {

        m_TourScroller.RemoveAllItems();
        m_TourScroller.Clear();

        var data = new EnhancedUI.EnhancedScroller.CompanyPageScrollerData();

        data.CompanyData = m_Company;
        data.CellView = Resources.Load<GameObject>("UI/CompanyPageEntry").GetComponent<EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry>();
        // The header height is a fixed 532 rather than a screen fraction like the tour cells.
        data.Size = 532;

        if (editMode)
        {
            Debug.Log("in the edit mode");
            data.EditFieldsActive = editMode;
            data.OpenFileBrowserAndSaveLogo = () =>
            {
                // The logo sprite is written both to the cell data and to the company data, so
                // later rebuilds reuse it; the cover callback only updates the company data.
                data.CompanyLogoSprite = OpenFileBrowserAndSaveLogo() ?? data.CompanyData.spriteLogo;
                data.CompanyData.spriteLogo = data.CompanyLogoSprite;
            };
            data.OpenFileBrowserAndSaveCover = () =>
            {
                data.CompanyData.spriteBackground = OpenFileBrowserAndSaveCover() ?? data.CompanyData.spriteBackground;
            };
            data.ShowSettingsPanel = ShowSettingsPanel;
            data.SaveCompanyNameInputField = () =>
            {
                m_CompanyNameEditText = data.NameFromInput;
            };
            data.SaveCompanyAboutUsInputField = () =>
            {
                m_CompanyAboutUsEditText = data.AboutUsFromInput;
            };
            // The about text is preloaded with the company's current value, so UpdateAll takes the
            // full update branch whenever that value is non-empty, even when only images changed.
            m_CompanyAboutUsEditText = data.CompanyData.about_us;
        }
        m_TourScroller.AddItem(data, false);

        UpdateCompanyTourList(editMode);
    }


    void EnableDisableTour(bool status, int tourID)
    {
        int isActive;
        if (status)
        {
            // 1 and 0 are the is_active values read back when the tour list is built.
            isActive = 1;
        }
        else
        {
            isActive = 0;
        }
        ServerManager.Instance.UpdateTourEnableDisableOption(tourID, isActive);
    }

    void SetTourToSelectedUsers(bool status, int tourID)
    {
        Debug.Log("in the Selected user method with status: " + status.ToString());
        // Only a toggle turning on sends an update; turning off sends nothing.
        if (status == false)
            return;
        else
        {
            // putint visibility to db
            int option = 2;
            ServerManager.Instance.UpdateTourVisibilityOption(tourID, option);
        }
    }

    void SetTourToPublic(bool status, int tourID)
    {
        Debug.Log("innn");
        if (status == false)
            return;
        else
        {
            int option = 1;
            ServerManager.Instance.UpdateTourVisibilityOption(tourID, option);
        }
    }
    void SetTourToInvisible(bool status, int tourID)
    {
        Debug.Log("in the invisible method with status: " + status.ToString());
        if (status == false)
            return;
        else
        {
            int option = 3;
            ServerManager.Instance.UpdateTourVisibilityOption(tourID, option);
        }
    }

    void OpenUserAccessPanel(int tourId, string tourName)
    {
        Debug.Log(tourId);
        ((MainMenu)p_ParentMenu).ShowUserAccessPanel(tourId, tourName);
    }
}
