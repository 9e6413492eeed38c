/*
 * Component whose MovieFinished call raises a VideoReadyEvent through the shared EventManager
 * instance.
 */
using UnityEngine;

public class MovieFinishedScript : MonoBehaviour
{
	public void MovieFinished()
	{
		EventManager.Instance.TriggerEvent(new VideoReadyEvent());
	}
}
