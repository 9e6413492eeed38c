/*
 * Base for views that show one kind of WindowPage, shown or hidden through their GameObject.
 */
using UnityEngine;

public abstract class WindowPageView : MonoBehaviour
{
    public abstract void ConfigPage(WindowPage wp, int windowViewIndex);

    public abstract void ClearPageView();

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
