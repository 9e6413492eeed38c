/*
 * Builds a Window from its WindowInfo by creating one page per listed page id, using the
 * configured page data and WindowPageFactory; a null info yields null.
 */
using System.Collections.Generic;

public class WindowFactory
{
    public static Window CreateWindow(WindowInfo wd)
    {
        if (wd == null)
        {
            return null;
        }
        else
        {
            WindowPage[] pages = new WindowPage[wd.pages.Length];
            

            Dictionary<string, WindowPageInfo> pageDictionary = ConfigController.Instance.GetWindowPageData();


            for (int i = 0; i < pages.Length; i++)
            {
                // A page id missing from the page dictionary makes the indexer throw
                // KeyNotFoundException.
                pages[i] = WindowPageFactory.CreateWindowPage(wd.pages[i], pageDictionary[wd.pages[i]]);
            }

            return new Window(wd.id ,wd.title, wd.size, pages);
        }
    }
}
