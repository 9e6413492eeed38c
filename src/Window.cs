/*
 * Holds a window's pages in a dictionary keyed by page ID and tracks which page is active. The
 * constructor and UnloadPages both make the page with ID WindowID + "_initial_page" the active
 * one; for example, a window "help" needs a page "help_initial_page".
 */
using System.Collections.Generic;
using UnityEngine;

public class Window
{
    public string WindowID { get; private set; }
    public WindowSize WindowSize { get; private set; }
    public string Title { get; private set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public bool Open { get; set; }

    private Dictionary<string, WindowPage> windowPageDictionary;
    public WindowPage activePage;

    public Window(string id, string title, WindowSize size, WindowPage[] windowPages)
    {
        WindowID = id;
        Title = title;
        WindowSize = size;
        windowPageDictionary = new Dictionary<string, WindowPage>();
        for (int i = 0; i < windowPages.Length; i++)
        {
            // A repeated page ID makes Dictionary.Add throw.
            windowPageDictionary.Add(windowPages[i].ID, windowPages[i]);
        }
        // If the initial page is absent, this lookup throws KeyNotFoundException.
        SetActivePage(WindowID + "_initial_page");    }

    public void SetActivePage(string pageID)
    {
        // The ID must exist, or the indexer throws.
        activePage = windowPageDictionary[pageID];
    }

    public void InitializeActivePage()
    {
        activePage.InitializePage();
    }

    public WindowPage GetInitialPage()
    {
        return windowPageDictionary[WindowID + "_initial_page"];
    }

    public WindowPage GetWindowPageByID(string windowPageID)
    {
        return windowPageDictionary[windowPageID];
    }

    /// <summary>
    /// Frees the content of every page, then returns to the initial page so a later open starts
    /// there.
    /// </summary>
    public void UnloadPages()
    {        
        foreach (KeyValuePair<string, WindowPage> entry in windowPageDictionary)
        {
            entry.Value.DestroyPageContent();
        }        
        SetActivePage(WindowID + "_initial_page");
    }
}
