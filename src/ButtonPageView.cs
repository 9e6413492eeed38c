/*
 * Displays a ButtonPage by filling pooled button views and a text field; ClearPageView hides every
 * button, and ConfigPage shows only as many as the page has.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPageView : WindowPageView
{
    [SerializeField]
    private WindowButtonView[] windowButtonView;
    [SerializeField]
    private Text pageText;

    public override void ConfigPage(WindowPage wp, int windowViewIndex)
    {
        // The page must be a ButtonPage, or the cast yields null and the next line throws.
        ButtonPage buttonPage = wp as ButtonPage;
        ConfigButtons(buttonPage.WindowButtonsInfo, windowViewIndex);
        SetPageText(buttonPage.Text);

    }

    /// <summary>
    /// Button i takes entry i, so the page may hold no more entries than there are button views;
    /// any extra view keeps its previous active state.
    /// </summary>
    private void ConfigButtons(WindowButtonInfo[] buttonInfo, int windowViewIndex)
    {
        for (int i = 0; i < buttonInfo.Length; i++)
        {
            windowButtonView[i].SetActive(true);
            windowButtonView[i].SetText(buttonInfo[i].Name);
            // The window view index is passed so the command knows which window it acts on.
            windowButtonView[i].SetCommand(buttonInfo[i].WindowPageButtonCommand, windowViewIndex);

        }
    }

    private void SetPageText(string pageText)
    {
        this.pageText.text = pageText;
    }

    public override void ClearPageView()
    {
        // Hides all pooled buttons, not only the ones the last page used.
        for (int i = 0; i < windowButtonView.Length; i++)
        {
            windowButtonView[i].SetActive(false);
        }
    }
}
