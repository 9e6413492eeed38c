/*
 * Unity component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unused.
/// </summary>
public class DesktopToggleMenuUI : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
