// Stand-in for AVPro Video 1.x (RenderHeads.Media.AVProVideo): player state and events; no video is decoded or shown.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None, LoadFailed }

    public enum AlphaPacking { None, TopBottom, LeftRight }

    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Closing, Error }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public string m_VideoPath;
        public bool m_AutoStart = true;
        public bool m_Loop;
        public AlphaPacking m_AlphaPacking = AlphaPacking.None;

        private MediaPlayerEvent _events;
        private string _openedPath;
        private bool _isPlaying;
        private bool _firstFrameShown;

        public MediaPlayerEvent Events { get { return _events ?? (_events = new MediaPlayerEvent()); } }

        private void Start()
        {
            if (m_AutoStart && !string.IsNullOrEmpty(m_VideoPath)) Play();
        }

        /// <summary>
        /// Raises the load and start events at once, inside this call; in AVPro these arrive on
        /// later frames as the media opens.
        /// </summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(m_VideoPath))
            {
                Events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return;
            }
            if (_openedPath != m_VideoPath)
            {
                _openedPath = m_VideoPath;
                _firstFrameShown = false;
                Events.Invoke(this, MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
                Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
            }
            if (_isPlaying) return;
            _isPlaying = true;
            Events.Invoke(this, MediaPlayerEvent.EventType.Started, ErrorCode.None);
            if (!_firstFrameShown)
            {
                _firstFrameShown = true;
                Events.Invoke(this, MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
            }
        }

        public void Pause()
        {
            _isPlaying = false;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        /// <summary>
        /// Only pauses when asked to; it does not seek back to the start the way AVPro's Rewind
        /// does.
        /// </summary>
        public void Rewind(bool pause)
        {
            if (pause) Pause();
        }
    }

    public class DisplayUGUI : MaskableGraphic
    {
    }
}
