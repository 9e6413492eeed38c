/*
 * Plays sound through two AudioSources: one for background audio and one for an audio guide whose
 * end can notify callers. The callback overload starts the guide, subscribes the callback, and
 * runs a coroutine that checks once per frame until the guide stops, then fires and clears every
 * subscribed callback. Stop fires and clears them too, so callbacks also run on a manual stop.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour {
  public delegate void AudioFinishedDelegate();
  public event AudioFinishedDelegate AudioFinishedEvent;

  #region Instance
  private static AudioManager instance;
  /// <summary>
  /// Found lazily in the scene; the result is null if the scene has no AudioManager.
  /// </summary>
  public static AudioManager Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<AudioManager>();
      }
      return instance;
    }
  }
  #endregion

  #region Components
  [SerializeField]
  private AudioSource backgroundAudioSource;
  [SerializeField]
  private AudioSource audioGuideAudioSource;
  #endregion

  #region Functions
  /// <summary>
  /// Uses only the background source; a second call replaces whatever was playing.
  /// </summary>
  public void Play(AudioClip clip, bool loop) {
    backgroundAudioSource.clip = clip;
    backgroundAudioSource.loop = loop;

    backgroundAudioSource.Play();
  }

  public void Play(AudioClip clip, bool loop, AudioFinishedDelegate Callback) {
    PlayAudioGuide(clip, loop);
    AudioFinishedEvent += Callback;
    StartCoroutine(PlayAudioGuideWithCallback(Callback));
  }

  void PlayAudioGuide(AudioClip clip, bool loop) {
    audioGuideAudioSource.clip = clip;
    audioGuideAudioSource.loop = loop;
    audioGuideAudioSource.Play();
  }

  /// <summary>
  /// A looping guide keeps isPlaying true, so the callbacks wait until Stop. Clearing the event
  /// after firing means each subscription runs at most once.
  /// </summary>
  IEnumerator PlayAudioGuideWithCallback(AudioFinishedDelegate Callback) {
    while (audioGuideAudioSource.isPlaying) {
      yield return null;
    }
    if (AudioFinishedEvent != null) {
      AudioFinishedEvent();
    }
    AudioFinishedEvent = null;
  }

  public void Stop() {
    backgroundAudioSource.Stop();
    audioGuideAudioSource.Stop();

    if (AudioFinishedEvent != null) {
      AudioFinishedEvent();
    }
    AudioFinishedEvent = null;
  }

  /// <summary>
  /// Mutes only the background source; the audio guide stays audible.
  /// </summary>
  public void SetMute(bool isMuted) {
    backgroundAudioSource.mute = isMuted;
  }
  #endregion
}
