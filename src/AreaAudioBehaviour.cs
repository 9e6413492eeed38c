using UnityEngine;

/// <summary>
/// loopingAudio is serialized but not used by the shown methods.
/// </summary>
public class AreaAudioBehaviour : MonoBehaviour
{
    [SerializeField]
    private AudioSource loopingAudio;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
