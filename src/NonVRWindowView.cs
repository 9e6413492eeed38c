using UnityEngine;

/// <summary>
/// Desktop window view with no behaviour beyond WindowView.
/// </summary>
public class NonVRWindowView : WindowView
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
