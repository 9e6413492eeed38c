using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; its Start and Update do nothing.
/// </summary>
public class HotspotAnimation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
