/*
 * Drives one on-screen window: Initialize maps each page class to one of three serialized page
 * views, Config sets the title and shows the window's initial page, and SetPage swaps which page
 * view is visible. Initialize must run before Config or SetPage, since the lookup dictionary is
 * built there. Back and close buttons raise events carrying this view's index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowView : MonoBehaviour
{
    [SerializeField]
    private Text                                    title;

    [SerializeField]
    private WindowPageView[]                        pageViews;

    public WindowPageView                           ActivePage { get; set; }

    private GameObject                              windowViewGameObject;

    protected float zoomValue = 1;
    private Dictionary<Type, WindowPageView>        windowPageViewDictionary;

    private int                                     windowViewIndex; 

    public virtual void Initialize(int index)
    {
        windowViewIndex = index;

        windowViewGameObject = gameObject;

        windowPageViewDictionary = new Dictionary<Type, WindowPageView>();

        FillPageDictionary();
    }


    private void FillPageDictionary()
    {
        // The inspector array order is fixed: slot 0 button, 1 PDF, 2 video; fewer than three
        // entries throws IndexOutOfRangeException.
        windowPageViewDictionary.Add(typeof(ButtonPage), pageViews[0]);
        windowPageViewDictionary.Add(typeof(WindowPDFPage), pageViews[1]);
        windowPageViewDictionary.Add(typeof(VideoPage), pageViews[2]);
    }

    public virtual void Config(Window window, int viewIndex)
    {
        // Overwrites the index given to Initialize, so later button events carry viewIndex.
        windowViewIndex = viewIndex;
        SetTitle(window.Title);
        SetPage(window.GetInitialPage());
    }

    private void SetTitle(string titleText)
    {
        title.text = titleText;
    }

    public void SetPage(WindowPage page)
    {
        // The previous view is only hidden, not cleared; ClearPage releases content separately.
        if (ActivePage != null)
        {
            ActivePage.SetActive(false);
        }

        ActivePage = GetPageView(page);
        ActivePage.ConfigPage(page, windowViewIndex);
        ActivePage.SetActive(true);
    }
    private WindowPageView GetPageView(WindowPage page)
    {
       // Lookup uses the exact runtime type, so an unregistered page class throws
       // KeyNotFoundException.
       return windowPageViewDictionary[page.GetType()];
    }

    public void SetActive(bool value)
    {
        windowViewGameObject.SetActive(value);
    }

    public bool IsActive()
    {
        // False whenever a parent is inactive, even if this object itself is active.
        return windowViewGameObject.activeInHierarchy;
    }

    public void ClearPage()
    {
        // Throws NullReferenceException if SetPage has not run yet, since ActivePage starts null.
        ActivePage.ClearPageView();
    }

    public void OnBackButtonPressed()
    {
        EventManager.Instance.TriggerEvent(new WindowBackButtonPressedEvent(windowViewIndex));
    }

    public void OnCloseButtonPressed()
    {
        EventManager.Instance.TriggerEvent(new WindowCloseButtonPressedEvent(windowViewIndex));
    }
}
