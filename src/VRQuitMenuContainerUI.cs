/*
 * Runs the quit-confirmation sub-panel. Yes raises ReadyToChangeSceneEvent through EventManager,
 * and No calls the NoButtonPress delegate, which VRMainMenuContainerUI uses to untoggle its quit
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Leap.Unity.Interaction;


/// <summary>
/// Class to hold ui for Quit Menu
/// </summary>
public class VRQuitMenuContainerUI : VRPanelContainerUI
{
    /// <summary>
    /// This is a public field, so subscribers add themselves with +=.
    /// </summary>
    public Action NoButtonPress;

    public VRQuitMenuContainerUI(GameObject go) : base(go)
    {
        BuildPersistentContent();
        BuildContent();
        AddEvents();
    }

    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }

    void AddEvents()
    {
        Transform persistentContent = go.transform.Find("PersistentContent");
        persistentContent.Find("NoButton").GetComponent<InteractionButton>().OnPress += OnNoButton;
        persistentContent.Find("YesButton").GetComponent<InteractionButton>().OnPress += () => EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
    }

    void OnNoButton()
    {
        // A subscriber must be attached before No is pressed; invoking a null delegate throws
        // NullReferenceException.
        NoButtonPress();
    }

    public override void BuildPersistentContent()
    {
        persistentContent = new PanelUI(go.transform.Find("PersistentContent").gameObject);
    }
}
