// Stand-in for the Leap Motion Unity modules (Core, Interaction Engine): hands, interaction buttons, toggles and sliders; no tracking device, no physical button travel.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

namespace Leap.Unity
{
    public struct SingleLayer
    {
        public int layerIndex;

        public static implicit operator int(SingleLayer layer) { return layer.layerIndex; }
        public static implicit operator SingleLayer(int index) { return new SingleLayer { layerIndex = index }; }
    }

    public class HandRepresentation
    {
    }

    public class HandModelBase : MonoBehaviour
    {
        /// <summary>
        /// Nothing raises OnBegin or OnFinish in this stub; in the Leap modules they fire when a
        /// hand begins and ends being tracked.
        /// </summary>
        public event Action OnBegin;
        public event Action OnFinish;
    }

    public class HandModel : HandModelBase
    {
        public Transform palm;
        public FingerModel[] fingers = new FingerModel[5];
    }

    public class FingerModel : MonoBehaviour
    {
        /// <summary>
        /// Gives the finger object's own position, not the tip of a tracked finger's last bone as
        /// in the Leap modules.
        /// </summary>
        public Vector3 GetTipPosition()
        {
            return transform.position;
        }
    }
}

namespace Leap.Unity.Animation
{
    public class TransformTweenBehaviour : MonoBehaviour
    {
        public Transform targetTransform;
        public Transform startTransform;

        public void SetTargetToStart()
        {
            if (targetTransform == null || startTransform == null) return;
            targetTransform.localPosition = startTransform.localPosition;
            targetTransform.localRotation = startTransform.localRotation;
            targetTransform.localScale = startTransform.localScale;
        }
    }
}

namespace Leap.Unity.Interaction
{
    public abstract class InteractionController : MonoBehaviour
    {
        public abstract bool isLeft { get; }
        public abstract bool isRight { get; }
        public abstract Vector3 velocity { get; }
    }

    public enum HandDataMode { PlayerLeft, PlayerRight }

    public class InteractionHand : InteractionController
    {
        public HandDataMode handDataMode = HandDataMode.PlayerLeft;

        private Vector3 _lastPosition;
        private Vector3 _velocity;

        public override bool isLeft { get { return handDataMode == HandDataMode.PlayerLeft; } }
        public override bool isRight { get { return handDataMode == HandDataMode.PlayerRight; } }
        public override Vector3 velocity { get { return _velocity; } }
        public Vector3 Position { get { return transform.position; } }

        private void Start()
        {
            _lastPosition = transform.position;
        }

        private void Update()
        {
            _velocity = (transform.position - _lastPosition) / Time.deltaTime;
            _lastPosition = transform.position;
        }
    }

    public class InteractionBehaviour : MonoBehaviour
    {
        public bool ignorePrimaryHover;
        public bool overrideInteractionLayer;
        public bool overrideNoContactLayer;
        public SingleLayer interactionLayer;
        public SingleLayer noContactLayer;

        /// <summary>
        /// In this stub nothing sets the hover flags or calls the contact actions, so hover stays
        /// false unless a subclass sets it; the Interaction Engine drives both from the hands'
        /// proximity and contact.
        /// </summary>
        public Action<InteractionController> OnPerControllerContactBegin = controller => { };
        public Action<InteractionController> OnPerControllerContactEnd = controller => { };

        public Rigidbody rigidbody { get; protected set; }
        public bool isHovered { get; protected set; }
        public bool isPrimaryHovered { get; protected set; }

        protected virtual void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
        }

        protected virtual void Start()
        {
        }
    }

    public class InteractionButton : InteractionBehaviour
    {
        public enum StartingPositionMode { Depressed, Relaxed }

        public StartingPositionMode startingPositionMode = StartingPositionMode.Depressed;
        public bool controlEnabled = true;

        public Action OnPress = () => { };
        public Action OnUnpress = () => { };
        public Action OnPressHold = () => { };

        public bool isPressed { get; protected set; }
        public float pressedAmount { get; protected set; }

        /// <summary>
        /// Press and Unpress switch the button at once, setting pressedAmount straight to 1 or 0;
        /// in the Interaction Engine a hand presses a button by pushing it through its travel.
        /// </summary>
        public virtual void Press()
        {
            if (isPressed || !controlEnabled) return;
            isPressed = true;
            pressedAmount = 1f;
            OnPress();
        }

        public void Unpress()
        {
            if (!isPressed) return;
            isPressed = false;
            pressedAmount = 0f;
            OnUnpress();
        }

        protected virtual void Update()
        {
            if (isPressed) OnPressHold();
        }
    }

    public class InteractionToggle : InteractionButton
    {
        public Action OnToggle = () => { };
        public Action OnUntoggle = () => { };

        private bool _isToggled;
        private bool _toggleEnabled = true;

        public bool isToggled
        {
            get { return _isToggled; }
            set
            {
                if (_isToggled == value) return;
                _isToggled = value;
                if (value) OnToggle(); else OnUntoggle();
            }
        }

        public override void Press()
        {
            bool wasPressed = isPressed;
            base.Press();
            if (!wasPressed && isPressed && _toggleEnabled) isToggled = !isToggled;
        }

        public void SetOriginalRestingHeight()
        {
        }

        public void EnableToggle()
        {
            _toggleEnabled = true;
        }

        public void DisableToggle()
        {
            _toggleEnabled = false;
        }
    }

    public class InteractionSlider : InteractionButton
    {
        public enum SliderType { Vertical, Horizontal, TwoDimensional }

        public SliderType sliderType = SliderType.Horizontal;

        public Action<float> HorizontalSlideEvent = value => { };
        public Action<float> VerticalSlideEvent = value => { };

        private float _horizontalValue;
        private float _verticalValue;

        public float HorizontalSliderValue
        {
            get { return _horizontalValue; }
            set { _horizontalValue = Mathf.Clamp01(value); HorizontalSlideEvent(_horizontalValue); }
        }

        public float VerticalSliderValue
        {
            get { return _verticalValue; }
            set { _verticalValue = Mathf.Clamp01(value); VerticalSlideEvent(_verticalValue); }
        }
    }
}

public class SimpleInteractionGlow : MonoBehaviour
{
    public bool useHover = true;
    public bool usePrimaryHover;
    public Color defaultColor = new Color(0.1f, 0.1f, 0.1f, 1f);
    public Color hoverColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public Color primaryHoverColor = new Color(0.75f, 0.75f, 0.75f, 1f);
    public Color pressedColor = Color.white;
    public Image hoveringImage;

    private InteractionBehaviour _intObj;
    private Coroutine _blinkRoutine;
    private bool _isBlinking;
    private Color _blinkColor1;
    private Color _blinkColor2;

    private void Start()
    {
        _intObj = GetComponent<InteractionBehaviour>();
    }

    private void OnEnable()
    {
        if (_isBlinking) _blinkRoutine = StartCoroutine(BlinkRoutine());
    }

    private void Update()
    {
        if (_isBlinking) return;
        Color color = defaultColor;
        if (_intObj != null)
        {
            if (usePrimaryHover && _intObj.isPrimaryHovered) color = primaryHoverColor;
            else if (useHover && _intObj.isHovered) color = hoverColor;
            InteractionButton button = _intObj as InteractionButton;
            if (button != null && button.isPressed) color = pressedColor;
        }
        SetColor(color);
    }

    public void Blink(Color color1, Color color2)
    {
        StopBlinking();
        _isBlinking = true;
        _blinkColor1 = color1;
        _blinkColor2 = color2;
        if (isActiveAndEnabled) _blinkRoutine = StartCoroutine(BlinkRoutine());
    }

    public void StopBlinking()
    {
        if (_blinkRoutine != null) StopCoroutine(_blinkRoutine);
        _blinkRoutine = null;
        _isBlinking = false;
    }

    private IEnumerator BlinkRoutine()
    {
        bool first = true;
        while (true)
        {
            SetColor(first ? _blinkColor1 : _blinkColor2);
            first = !first;
            yield return new WaitForSeconds(1f);
        }
    }

    private void SetColor(Color color)
    {
        if (hoveringImage != null)
        {
            hoveringImage.color = color;
            return;
        }
        Renderer renderer = GetComponentInChildren<Renderer>();
        if (renderer != null) renderer.material.color = color;
    }
}
