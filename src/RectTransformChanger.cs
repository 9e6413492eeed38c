using UnityEngine;

/// <summary>
/// Copies the RectTransform layout into serialized fields on Start and writes them back every
/// frame, so edits to those fields are applied while playing.
/// </summary>
public class RectTransformChanger : MonoBehaviour
{
    [SerializeField] private Vector2 anchorPosition;
    [SerializeField] private Vector2 anchorMin;
    [SerializeField] private Vector2 anchorMax;
    [SerializeField] private Vector2 offsetMin;
    [SerializeField] private Vector2 offsetMax;
    [SerializeField] private Vector2 sizeDelta;
    RectTransform rt; // Attached gameobject must have a RectTransform component.
    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();

        anchorPosition = rt.anchoredPosition;
        anchorMin = rt.anchorMin;
        anchorMax = rt.anchorMax;
        offsetMin = rt.offsetMin;
        offsetMax = rt.offsetMax;
        sizeDelta = rt.sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        rt.anchoredPosition = anchorPosition;
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        // These two lines read from the RectTransform instead of writing to it, so edited offset
        // values are overwritten each frame.
        offsetMin = rt.offsetMin;
        offsetMax = rt.offsetMax;
        rt.sizeDelta = sizeDelta;
    }

    private void OnValidate()
    {

    }
}
