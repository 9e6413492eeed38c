/*
 * Toggles background sound mute on each click. It flips a local flag, passes the flag to the audio
 * manager, swaps the sprite and label, then raises a mute or unmute event. The flag starts false,
 * so the first click mutes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SoundButtonBehaviour : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI soundButtonText;
    [SerializeField] private Image soundButtonImage;
    [SerializeField] private Sprite soundOnSprite;
    [SerializeField] private Sprite soundOffSprite;
    private bool isMuted;

    public void OnClick() {
        ChangeMuteState();
        SetMute();
        ChangeUI();
        FireMuteStateEvent();
    }

    private void ChangeMuteState() {
        isMuted = !isMuted;
    }

    private void SetMute() {
        AudioManager.Instance.SetMute(isMuted);
    }

    private void ChangeUI() {
        ChangeImage();
        ChangeText();
    }

    private void ChangeImage() {
        soundButtonImage.sprite = isMuted ? soundOffSprite : soundOnSprite;
    }

    private void ChangeText() {
        soundButtonText.text = isMuted? "Background Sound Off" : "Background Sound On";    
    }

    private void FireMuteStateEvent() {
        // Exactly one of the two events fires per click, matching the new state.
        if (isMuted) {
            EventManager.Instance.TriggerEvent(new MuteButtonPressedEvent());
            return;
        }

        EventManager.Instance.TriggerEvent(new UnmuteButtonPressedEvent());
    }
}
