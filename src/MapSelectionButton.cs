/*
 * Wraps a button object: the constructor registers OnClick on its Button component, and
 * SetMapButtonProperties moves it and writes the map name into the Text found on its first child.
 */
using UnityEngine;
using Text = UnityEngine.UI.Text;
using Button = UnityEngine.UI.Button;

public class MapSelectionButton
{
    GameObject mapSelectionButtonObject;
    Text mapSelectionButtonText;
    string mapName;
    public MapSelectionButton(GameObject mapSelectionButtonObject)
    {
        this.mapSelectionButtonObject = mapSelectionButtonObject;
        AddEvent();
    }

    private void AddEvent()
    {
        mapSelectionButtonObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void SetMapButtonProperties(string mapName, Vector3 position)
    {
        mapSelectionButtonObject.transform.localPosition = position;
        GetButtonText().text = mapName;
        this.mapName = mapName;
    }

    private Text GetButtonText()
    {
        return mapSelectionButtonObject.transform.GetChild(0).GetComponent<Text>();
    }

    public void OnClick()
    {
    }
}
