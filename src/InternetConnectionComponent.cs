/*
 * Shows a countdown while the connection is marked as lost and retries once the countdown runs
 * out. Setting IsDisconnected starts the count: Update adds frame time to m_Timer and, after ten
 * seconds, clears the flag and starts a ping coroutine. That coroutine either hides the panel or
 * starts the countdown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class InternetConnectionComponent : MenuComponent
{
	private Text m_Text;
	
	private float m_Timer;
	private const float MAX_WAIT_TIME = 10f;
	
	public bool IsDisconnected;

	public InternetConnectionComponent(Menu menu)
	{
		// Set parent menu 
		p_ParentMenu = menu;
		
		// Set panel object 
		PanelObj = menu.gameObject.transform.Find("InternetConnectionPanel").gameObject;
		
		// Get components
		RectTransform[] comps = PanelObj.GetComponentsInChildren<RectTransform>();
		
		// Enumerate each component
		for(int i = 0; i < comps.Length; i++)
		{
			// Check for component
			if(comps[i].name == "MajorTxt")
			{
				m_Text = comps[i].GetComponent<Text>();
			}
		}
	}
	
	
	
	public void Update()
	{
		if(!IsDisconnected) { return; }
		
		m_Timer += Time.deltaTime;

		// Clearing IsDisconnected here stops further counting while the ping coroutine runs, so
		// only one retry starts per countdown.
		if(m_Timer >= MAX_WAIT_TIME)
		{
			IsDisconnected = false;
			m_Text.text = "Internet connection not detected! Reconnecting...";
			TryToConnect();
			return;
		}
		
		// For example, m_Timer at 3.4 leaves 6.6, which is shown as 7 seconds.
		int remainingTime = Mathf.RoundToInt(MAX_WAIT_TIME - m_Timer);
		m_Text.text = "Internet connection not detected! Retrying to connect in " + remainingTime + "...";
	}
	
	
	
	
	
	
	private void TryToConnect()
	{
		Coroutiner.StartCoroutine(CheckForInternetConnectionAndWait());
	}
	
	
	private IEnumerator CheckForInternetConnectionAndWait()
	{
		// PING SERVER
		yield return Coroutiner.StartCoroutine(ServerManager.Instance.PingServer("8.8.8.8"));
		
		// Check 
		if(ServerManager.Instance.IsOnline)
		{
			// If the internet connection does connect but the user is not logged in
			if(!ServerManager.Instance.IsLoggedIn)
			{
				// Show menu
				((MainMenu)p_ParentMenu).ShowSignInPanel();
			}
			
			// Hide panel
			PanelObj.SetActive(false);
			IsDisconnected = false;
			m_Timer = 0;
		}
		else
		{
			Debug.Log("Failed to Connect");
			// Setting the flag again with a zeroed timer restarts the ten second countdown for
			// another retry.
			IsDisconnected = true;
			m_Timer = 0;
		}
	}
	
}
