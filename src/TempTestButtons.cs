/*
 * Start looks up parts of the company panel by object name and keeps references to them. It walks
 * the RectTransforms under CompanyPanel, and for each known name it keeps that object's Text,
 * Image or GameObject. Names it does not find leave their fields null.
 */
using UnityEngine;
using UnityEngine.UI;
                
/// <summary>
/// Temp tester buttons from StartingScene.
/// </summary>
public class TempTestButtons : MonoBehaviour
{
    public GameObject CompanyPanel;
    public GameObject BlurPanel;
    public GameObject UserAccessPanel;
    private GameObject m_EditFields;
    private GameObject m_ButtonEditFields;
    private Text m_CompanyName;
    private Text m_CompanyAbout;
    private Image m_CompanyLogo;
    private Image m_CompanyBackground;
    private Button m_ChangeLogoButton;
    private Button m_OpenPersonalSettingsPanelBtn;
    private Button m_ChangeCoverButton;
    private Button m_UpdateAllButton;

    // Start is called before the first frame update
    void Start()
    {
        // With no includeInactive argument, GetComponentsInChildren skips inactive objects, so a
        // child that is inactive at Start is not found. The array also holds CompanyPanel's own
        // RectTransform.
        var rectTransforms =  CompanyPanel.GetComponentsInChildren<RectTransform>();
        // If two objects share a name, the later one in the array overwrites the earlier
        // reference.
        for(int i = 0; i < rectTransforms.Length ; i++) {
            if(rectTransforms[i].name == "CompanyName") {
                // GetComponent returns null when the named object has no Text, and the field stays
                // null.
                m_CompanyName = rectTransforms[i].GetComponent<Text>();        
            } else if(rectTransforms[i].name == "CompanyAboutUs") {
                m_CompanyAbout = rectTransforms[i].GetComponent<Text>();
            } else if(rectTransforms[i].name == "CompanyLogo") {
                m_CompanyLogo = rectTransforms[i].GetComponent<Image>();
            } else if(rectTransforms[i].name == "CompanyNameBackground") {
                m_CompanyBackground = rectTransforms[i].GetComponent<Image>();
            } else if(rectTransforms[i].name == "EditFields") { 
                // The RectTransform is a component of the object, so this is the named child's
                // GameObject.
                m_EditFields = rectTransforms[i].transform.gameObject;
            } else if(rectTransforms[i].name == "ButtonEditFields") {
                m_ButtonEditFields = rectTransforms[i].transform.gameObject;
            }
        }
    }
}
