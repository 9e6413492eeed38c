/*
 * Fills one EnhancedScroller with tour rows, company rows and text headers, where each row is
 * drawn either compact or expanded. UpdateTourList clears the scroller and lists tours: either the
 * sorted list or the tour search results. UpdateCompanyList does not clear the scroller. It
 * appends company results after the tours, so in search mode it must follow UpdateTourList(true).
 * At most one tour and one company are expanded at a time, each tracked by an index that its row's
 * ExpandAction sets or resets before rebuilding everything. The sort dropdown's listener re-sorts
 * through AccountManager and rebuilds the sorted tour list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class AccordionComponent : MenuComponent
{
    private GameObject m_Scroller;
    public Dropdown m_SortDropdown;
    private EnhancedScroller m_TourEnhancedScroller;
    /// <summary>
    /// Wrapper over the ScrollPanel scroller; tours, companies and headers are all added through
    /// it.
    /// </summary>
    private VellerelScroller m_TourScroller;
    private VellerelScroller m_CompanyScroller;
    private EnhancedScroller m_CompanyEnhancedScroller;
    /// <summary>
    /// Index in the tour list of the row to draw expanded on the next rebuild, or -1 for none. It
    /// goes back to -1 as soon as that row is built, so a rebuild not started by an ExpandAction,
    /// such as a sort, shows every tour collapsed.
    /// </summary>
    private int m_ExpandedTourIndex = -1;
    /// <summary>
    /// Same one-shot rule, for the company search results list.
    /// </summary>
    private int m_ExpandedCompanyIndex = -1;

    public AccordionComponent(Menu menu)
    {
        p_ParentMenu = menu;
        PanelObj = menu.gameObject.transform.Find("Accordion").gameObject;

        // Searches every RectTransform under the Accordion panel by name; if ScrollPanel or
        // SortDropdown is absent, the matching fields stay null.
        RectTransform[] children = PanelObj.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name == "ScrollPanel")
            {
                m_Scroller = children[i].gameObject;
                m_TourEnhancedScroller = m_Scroller.GetComponent<EnhancedScroller>();
                m_TourScroller = new VellerelScroller(m_TourEnhancedScroller);
            }
            else if (children[i].name == "SortDropdown")
            {
                m_SortDropdown = children[i].GetComponent<Dropdown>();
                // The listener casts the dropdown's current integer value to
                // AccountManager.SortType, so the dropdown options must follow the order of that
                // enum's values.
                m_SortDropdown.onValueChanged.AddListener((int value) => {
                    SortList((AccountManager.SortType)m_SortDropdown.value);
                });
            }
        }
    }

    /// <summary>
    /// Rebuilds the scroller from scratch. With SearchResults false it lists
    /// AccountManager.SortedDataList with no header. With true it lists TourDataList.data under a
    /// Tours header, or shows only a red No Tour Results header and stops when that list is empty.
    /// </summary>
    public void UpdateTourList(bool SearchResults = false)
    {
        m_TourScroller.RemoveAllItems();
        m_TourScroller.Clear();
        m_TourScroller.SetLoop(false);
        List<TourData> l;

        if (SearchResults) // Update search results
        {
            l = AccountManager.Instance.TourDataList.data;
            if (l.Count == 0)
            {
                AddHeader("<color=red>No Tour Results</color>");
                return;
            }
            else
                AddHeader("Tours");
        }
        else
        {
            l = AccountManager.Instance.SortedDataList;
        }

        for (int i = 0; i < l.Count; i++)
        {
            TourData data = l[i];
            // For example, after the third tour's ExpandAction sets the index to 2, this rebuild
            // draws i == 2 with the expanded prefab and every other tour compact.
            if (i == m_ExpandedTourIndex)
            {
                TourScrollerExpandedData o = new TourScrollerExpandedData();

                o.CellView = Resources.Load<GameObject>("UI/TourEntryExpanded").GetComponent<TourScrollerExpandedEntry>();
                // Height follows screen height: on a 1080-pixel screen an expanded row is about
                // 287 pixels, against about 111 for a compact row.
                o.Size = Screen.height * 0.2661186f;
                o.TitleTxt = data.tour_name;
                o.LocationTxt = data.country + ", " + data.city + ", " + data.category;
                o.AuthorTxt = data.company;
                o.DescriptionTxt = data.summary;
                o.TourSprite = data.spriteLogo;
                // Copied into a local so the delegates below keep this row's id.
                int tour_id = data.tour_id;
                // Collapses the row by clearing the index and rebuilding; in search mode the
                // company list is appended again because UpdateTourList has just cleared it.
                o.ExpandAction = delegate
                {
                    m_ExpandedTourIndex = -1;
                    UpdateTourList(SearchResults);
                    if (SearchResults)
                        UpdateCompanyList();
                };

                o.TakeTourAction = delegate
                {
                    ServerManager.Instance.GetToursUrlRequest(tour_id);
                    ServerManager.Instance.PlayTourCall(tour_id);
                };
                // Cleared now so the expansion lasts for this rebuild only.
                m_ExpandedTourIndex = -1;
                m_TourScroller.AddItem(o, false);

            }
            else
            {
                TourScrollerData o = new TourScrollerData();

                o.CellView = Resources.Load<GameObject>("UI/TourEntry").GetComponent<TourScrollerEntry>();
                o.Size = Screen.height * 0.10322108f;
                o.TitleTxt = data.tour_name;
                o.LocationTxt = data.country + ", " + data.city + ", " + data.category;
                o.AuthorTxt = data.company;
                o.DescriptionTxt = data.summary;
                o.TourSprite = data.spriteLogo;
                o.EditFieldsActive = false;
                // A per-iteration copy of i; a delegate capturing the loop variable itself would
                // see its final value.
                int iterator = i;
                o.ExpandAction = delegate
                {
                    m_TourScroller.RemoveItem(o);
                    m_ExpandedTourIndex = iterator;
                    UpdateTourList(SearchResults);
                    if (SearchResults)
                        UpdateCompanyList();
                };
                m_TourScroller.AddItem(o, false);

            }
        }
        m_TourScroller.Reload();
        m_TourScroller.MoveToPrevScrollerPos();
    }

    /// <summary>
    /// Appends company search results without clearing the scroller: a red No Company Results
    /// header when the list is empty, otherwise a Companies header before the first row and one row
    /// per company.
    /// </summary>
    public void UpdateCompanyList()
    {
        List<CompanyData> companySearchResultList = AccountManager.Instance.CompanySearchResultsList;
        if (companySearchResultList.Count == 0)
        {
            AddHeader("<color=red>No Company Results</color>");
            return;
        }

        for (int i = 0; i < companySearchResultList.Count; i++)
        {
            if (i == 0)
                AddHeader("Companies");
            CompanyData data = companySearchResultList[i];

            if (i == m_ExpandedCompanyIndex)
            {
                CompanyScrollerExpandedData o = new CompanyScrollerExpandedData();

                o.CellView = Resources.Load<GameObject>("UI/CompanyEntryExpanded").GetComponent<CompanyScrollerExpandedEntry>();
                o.Size = Screen.height * 0.2661186f;
                o.TitleTxt = data.name;
                o.DescriptionTxt = data.about_us;
                o.CompanySprite = data.spriteLogo;
                o.ExpandAction = delegate
                {
                    m_ExpandedCompanyIndex = -1;
                    // Tours are rebuilt first because that call clears the scroller; the companies
                    // are then appended after them.
                    UpdateTourList(true);
                    UpdateCompanyList();
                };

                // Always false here, so a company page opened from these results is not in edit
                // mode.
                bool editMode = false;

                o.OpenCompanyPageAction = delegate
                {
                    UIManager.Instance.MainMenu.ShowCompanyPagePanel(data, editMode);
                };

                m_ExpandedCompanyIndex = -1;
                m_TourScroller.AddItem(o, false);

            }
            else
            {
                CompanyScrollerData o = new CompanyScrollerData();

                o.CellView = Resources.Load<GameObject>("UI/CompanyEntry").GetComponent<CompanyScrollerEntry>();
                o.Size = Screen.height * 0.10322108f;
                o.TitleTxt = data.name;
                o.DescriptionTxt = data.about_us;
                o.CompanySprite = data.spriteLogo;
                int iterator = i;
                o.ExpandAction = delegate
                {
                    // Requests that company's tours from the server before the list is rebuilt
                    // with this row expanded.
                    ServerManager.Instance.GetCompanyTours(data.company_id);
                    m_TourScroller.RemoveItem(o);
                    m_ExpandedCompanyIndex = iterator;
                    UpdateTourList(true);
                    UpdateCompanyList();
                };
                m_TourScroller.AddItem(o, false);
            }
        }
        m_TourScroller.Reload();
        m_TourScroller.MoveToPrevScrollerPos();
    }

    /// <summary>
    /// Empties the shared scroller completely, including recycled cell views, which the
    /// RemoveAllItems and Clear pair run before each rebuild does not touch.
    /// </summary>
    public void CleanUpScroller()
    {
        m_TourScroller.WipeData();
        m_TourScroller.RemoveAllItems();
        m_TourScroller.ClearRecycled();
        m_TourScroller.Clear();
    }

    /// <summary>
    /// Sorts AccountManager's tour list and redraws the non-search view; this is also what the
    /// dropdown listener runs.
    /// </summary>
    public void SortList(AccountManager.SortType type)
    {
        AccountManager.Instance.SortTourList(type);
        UpdateTourList(false);
    }

    /// <summary>
    /// Setting Dropdown.value raises onValueChanged when the value differs, which runs SortList;
    /// setting the current value again triggers nothing.
    /// </summary>
    public void SetSortValue(int value)
    {
        m_SortDropdown.value = value;
    }

    /* Returns sorting dropdown value */
    public int GetSortValue()
    {
        return m_SortDropdown.value;
    }

    /// <summary>
    /// Adds a title row sized to screen height (about 79 pixels on a 1080-pixel screen) and reloads
    /// at once, so the header shows even when the caller returns right after.
    /// </summary>
    public void AddHeader(string title)
    {
        SearchResultTitleData o = new SearchResultTitleData();

        o.CellView = Resources.Load<GameObject>("UI/SearchResultTitleEntry").GetComponent<SearchResultTitleEntry>();
        o.Size = Screen.height * 0.07320644f;
        o.TitleTxt = title;

        m_TourScroller.AddItem(o, false);
        m_TourScroller.Reload();
    }
}
