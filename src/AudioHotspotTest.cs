using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioHotspotTest : MonoBehaviour
{
    private Area imageArea;
    private Area videoArea;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return null;

    }

    private void TestAudioPlaying()
    {

    }



}
