using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lazily created singleton that owns a full-screen overlay image and steps a fade state machine
/// from its Update.
/// </summary>
public class FadeOutManager
{
	#region Enumerations

	/// <summary>
	/// Enumerations for FadeOutManager
	/// </summary>
	private enum State
	{
		FadeOut = 0,
		Faded = 1,
		FadeIn = 2,
		Viewable = 3
	}

	#endregion

	#region Instance

	/// <summary>
	/// Singleton Instance
	/// </summary>
	private static FadeOutManager s_Instance;

	/// <summary>
	/// Singleton Instance's getter func
	/// </summary>
	public static FadeOutManager Instance
	{
		get
		{
			// if null, create the instance
			if (s_Instance == null)
			{
				// First access builds the canvas and image, so it must happen on the main thread
				// while a scene is loaded.
				s_Instance = new FadeOutManager();
			}

			return s_Instance;
		}
	}
	#endregion

	#region Fields

	// To check the state of the next action, which is FadeOutManager.Update
	private State m_CurrentState = State.Viewable;

	// Image for fade out and fade in effect
	private readonly Image m_FadeImage;

	// To keep matching Action to FadeOut and after FadeOut
	private Action m_Action;

	// To count down set time for FadeOut process
	private float m_Timer;

	// Set time to keep FadeOut effect
	private float m_SetTime;
	
	// To check that it is staying FadeOut forever
	private bool m_IsStayOut;

	#endregion

	#region Method

	/// <summary>
	/// Basic constructor
	/// </summary>
	private FadeOutManager()
	{
		// Create Canvas for FadeOut effect
		Canvas newCanvas = new GameObject(name: "Fade Canvas").AddComponent<Canvas>();

		// Lets the overlay block input while it is shown.
		newCanvas.gameObject.AddComponent<GraphicRaycaster>();	// for block input include raycast , we use it for VR

		newCanvas.renderMode = RenderMode.ScreenSpaceOverlay; // draw overlay effect to the screen(can't see the effect on other stage)
		// Draws above overlay canvases with a lower sorting order.
		newCanvas.sortingOrder = 1;	// to prevent being hidden by others
		// Keeps the fade canvas alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(newCanvas);	// to effect on next scene

		// Create Image for FadeOut effect
		m_FadeImage = new GameObject(name: "Fade Image").AddComponent<Image>();
		m_FadeImage.transform.SetParent(newCanvas.transform);
		m_FadeImage.rectTransform.anchorMin = Vector2.zero;
		m_FadeImage.rectTransform.anchorMax = Vector2.one;
		// Zero size delta with full anchors stretches the image over the whole screen.
		m_FadeImage.rectTransform.sizeDelta = Vector2.zero;
		m_FadeImage.rectTransform.anchoredPosition = Vector2.zero;
		m_FadeImage.color = Color.clear;
		m_FadeImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Do FadeOut when called (state is FadeOut -> Faded -> FadeIn -> Viewable)
	/// </summary>
	/// <param name="action">Action which will be processed</param>
	/// <param name="speed">Set time for FadeOut process</param>
	/// <param name="isStayOut">If stay FadeOut screen after calling this func</param>
	public void FadeOut(Action action, float speed = 1f, bool isStayOut = false)
	{
		m_Action = action;
		m_SetTime = speed;
		m_Timer = m_SetTime;
		// If already fully faded, the action runs right away instead of after the fade.
		if (m_CurrentState != State.Faded)
		{
			m_CurrentState = State.FadeOut;
		}

		else // if FadeOut Image has already appeared
		{
			m_Action.Invoke();
		}

		m_FadeImage.gameObject.SetActive(true);
		m_IsStayOut = isStayOut;
	}

	/// <summary>
	/// Appear FadeOut black screen when called
	/// </summary>
	public void InstantOut()
	{
		m_CurrentState = State.Faded;
		m_FadeImage.gameObject.SetActive(true);
		// Stays black until FadeOut is called with isStayOut false.
		m_IsStayOut = true;

		m_FadeImage.color = Color.black; // set Image black color
	}

	/// <summary>
	/// Do things by call instance (state machine)
	/// </summary>
	public void Update()
	{
		switch (m_CurrentState)
		{
			// do nothing generally

			case State.FadeOut:
				m_Timer -= Time.deltaTime;
				// Timer runs from speed to 0, so the blend runs from 0 to 1.
				m_FadeImage.color = Color.Lerp(Color.clear, Color.black, amount: 1f - (m_Timer / m_SetTime));

				// next state : Faded (set Image color black)
				if (m_Timer <= 0f)
				{
					m_Timer = m_SetTime;
					// Runs once the screen is fully black, so scene changes there are hidden.
					m_Action.Invoke();
					m_CurrentState = State.Faded;
				}

				break;

			case State.Faded:
				m_Timer -= Time.deltaTime;

				// next state : FadeIn (set Image color clear)
				if (m_Timer <= 0f && !m_IsStayOut)
				{
					m_Timer = m_SetTime;
					m_CurrentState = State.FadeIn;
				}

				break;

			case State.FadeIn:
				m_Timer -= Time.deltaTime;
				m_FadeImage.color = Color.Lerp(Color.black, Color.clear, amount: 1f - (m_Timer / m_SetTime));

				// next state : Viewable (clear the Image)
				if (m_Timer <= 0f)
				{
					m_Timer = m_SetTime;
					// Hides the image so it no longer blocks input.
					m_FadeImage.gameObject.SetActive(false);
					m_CurrentState = State.Viewable;
				}

				break;
		}
	}

	#endregion
}
