using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/* This class provides button prefab properties to the button prefab when instantiated
 * It also defines what happens when the button is pressed.  
*/

public class MapButtonBehaviour : MonoBehaviour
{
	//---------//
	// FIELDS  //
	//---------//
	[SerializeField] string sceneID;
	[SerializeField] private Canvas buttonCanvas;
	[SerializeField] private CanvasGroup canvasGroup;
	[SerializeField] private Text buttonText; //FlowchartButton is a text element
	[SerializeField] private Image buttonIcon; //NonFlowchartButton is an image element

	//---------------------//
	// DELEGATE PROPERTIES //
	//---------------------//
	public delegate void MapButtonHandler();
	public event MapButtonHandler ButtonInteracting;
	public event MapButtonHandler ButtonReleased;

	//--------//
	// EVENTS //
	//--------//
	private void Start()
	{
    }

	//----------------//
	// BUTTON METHODS //
	//----------------//
	public void SetSceneID(string id)
	{
		this.sceneID = id;
	}

	public void SetSceneName(string name)
	{
		if (buttonText != null)
			this.buttonText.text = name;
	}

	public void AddNonVRCameraToCanvas(Camera nonVRCamera)
	{
		this.buttonCanvas.worldCamera = nonVRCamera;
	}

	/// <summary>
	/// This method controls what happens when the button is pressed in VR and non-VR
	/// </summary>
	public void OnButtonPress()
	{
		//map is closed and scene is changed
		EventManager.Instance.TriggerEvent(new ToggleMapsEvent(false));
		EventManager.Instance.TriggerEvent(new ChangeSceneEvent(this.sceneID));
	}

	/// <summary>
	/// Change the button activity in VR between the interactable/non-interactable and transparent/non-transparent state
	/// </summary>
	/// <param name="value"></param>
	public void SetButtonVRActive(bool value)
	{
		// Coroutines cannot start on inactive objects, so inactive buttons are skipped and keep
		// their last alpha.
		if(this.gameObject.activeInHierarchy)
		{
			SetButtonInteractivity(value);
			SetButtonTransparent(value == false);
		}
	}

	private void SetButtonInteractivity(bool value)
	{
	}

	/// <summary>
	/// Starts the coroutine which changes the transparency of the button.
	/// If it is already running, it will stop it.
	/// </summary>
	/// <param name="value">True makes the button transparent.</param>
	private void SetButtonTransparent(bool value)
	{
		// Stops any running fade so two fades never fight over the alpha.
		StopAllCoroutines();

		StartCoroutine(StartTransparencyChange(value));
	}

	/// <summary>
	/// Coroutine that controls the transparency change of the button.
	/// </summary>
	/// <returns></returns>
	private IEnumerator StartTransparencyChange(bool becomingTransparent)
	{
		var transparencyChangeTime = 0.33f;
		// Real time keeps the fade running when time scale is zero or changed.
		float startTime = Time.realtimeSinceStartup; // do not change this to time.time !!
		float endTime = startTime + transparencyChangeTime;

		float transparencyValue = 1.0f;
		float easeValue = 0.0f;
		// Alpha moves between 1 and 0.5 over 0.33 s; halfway it is 0.75. The final value is set
		// once the end time is passed.
		while (Time.realtimeSinceStartup < endTime)
		{
			easeValue = Mathf.InverseLerp(startTime, endTime, Time.realtimeSinceStartup);

			if (becomingTransparent)
				transparencyValue = Mathf.Lerp(1.0f, 0.5f, easeValue);
			else
				transparencyValue = Mathf.Lerp(0.5f, 1.0f, easeValue);

			// Then set it.
			SetTransparencyValue(transparencyValue);

			// Jump to the next frame.
			yield return null;
		}
		SetTransparencyValue(becomingTransparent ? 0.5f : 1.0f);
	}

	private void SetTransparencyValue(float value)
	{
		this.canvasGroup.alpha = value;
	}

	public void SetIcon(string icon)
	{
		this.buttonIcon.sprite = AssetController.Instance.GetSprite(icon);
	}
}
