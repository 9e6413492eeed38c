/*
 * Scrolls a content RectTransform with Leap hand contact. Contact begin and end events keep a list
 * of touching controllers. On each FixedUpdate, the newest contact's hand movement since the
 * previous step, projected onto the content's up and right axes, becomes the scroll velocity in
 * content-local units. Without contact the velocity decays by dampConstant on every step. The
 * velocity is then clamped so the content's local position stays between 0 and scrollRectBoundary,
 * and applied only on the enabled axes. SetContentPage or UpdateHeight must run first, because
 * they set the content and compute the boundary as content size minus viewport size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

public class InteractionScroller : InteractionBehaviour
{
    [SerializeField] private Rigidbody _rb;
    [SerializeField] private float dampConstant;
    [SerializeField] private bool vertical;
    [SerializeField] private bool horizontal;
    [SerializeField] private ContactingHand contactingHand;

    private List<InteractionController> contactingControllerList;

    public RectTransform rectTransform;
    public RectTransform contentRectTransform;
    public Vector2 scrollRectBoundary;

    private float verticalLocalVelocity;
    private float horizontalLocalVelocity;
    private float verticalDampVelocity;
    private float horizontalDampVelocity;

    private bool willMove;
    private Vector3 oldHandPosition;
    private Vector3 handPosition;
    private bool isContacting;
    private bool isColliding;

    protected void GetRigidbodyFromGameObject()
    {
        rigidbody = _rb;
    }

    protected override void Awake()
    {
        base.Awake();
        rectTransform = GetComponent<RectTransform>();
        contactingControllerList = new List<InteractionController>();
        willMove = false;
        isColliding = false;
    }

    protected override void Start()
    {
        base.Start();
        OnPerControllerContactBegin += OnControllerContactBegin;
        OnPerControllerContactEnd += OnControllerContactEnd;
    }

    private void EnableCollider()
    {
        _rb.GetComponent<Collider>().enabled = true;
    }

    private void OnControllerContactBegin(InteractionController interactionController)
    {
        // Contacts are appended, so the last entry is the newest and is the one that drives
        // scrolling.
        contactingControllerList.Add(interactionController);
    }

    private void OnControllerContactEnd(InteractionController interactionController)
    {
        // Remove drops only the first matching entry.
        contactingControllerList.Remove(interactionController);
    }

    private void FixedUpdate()
    {
        if (AnyControllerContacts())
        {
            SetVelocity();
            SetContacting(true);
        }
        else
        {
            SetContacting(false);
            DampVelocity();
        }

        SetVelocityForBoundaryHit();
        Move();
        isColliding = false;
    }

    private void SetContacting(bool value)
    {
        isContacting = value;
    }

    private bool AnyControllerContacts()
    {
        return contactingControllerList.Count > 0;
    }

    private void SetVelocity()
    {
        // Only the most recent contact is followed when several hands touch.
        InteractionController contactingController = contactingControllerList[contactingControllerList.Count - 1];

        Vector3 localControllerVelocity = contactingController.velocity;
        // The previous position is kept before updating, so the velocity is the displacement over
        // one fixed step.
        oldHandPosition = handPosition;
        // The explicit cast throws InvalidCastException for any controller that is not an
        // InteractionHand.
        handPosition = ((InteractionHand)contactingController).Position;

        switch (contactingHand)
        {
            case ContactingHand.Left: willMove = contactingController.isLeft; break;
            case ContactingHand.Right: willMove = contactingController.isRight; break;
            case ContactingHand.Both: willMove = true; break;
        }

        // isContacting still holds the previous step's value. On the first contact step it is
        // false, so only the hand position is recorded and the stale oldHandPosition causes no
        // jump.
        if (willMove && isContacting)
        {
            verticalLocalVelocity = contentRectTransform.InverseTransformVector(Vector3.Dot(contentRectTransform.up, handPosition - oldHandPosition) * contentRectTransform.up).y;
            horizontalLocalVelocity = contentRectTransform.InverseTransformVector(Vector3.Dot(contentRectTransform.right, handPosition - oldHandPosition) * contentRectTransform.right).x;
        }
        else if (!willMove)
        {
            // A touch by the hand this scroller ignores coasts the content down as if untouched.
            DampVelocity();
        }
    }

    private void DampVelocity()
    {
        verticalDampVelocity = dampConstant * verticalLocalVelocity;
        horizontalDampVelocity = dampConstant * horizontalLocalVelocity;

        // For example, a dampConstant of 0.1 turns a velocity of 5 into 4.5. Once the magnitude is
        // not above the damping amount it snaps to 0, and a dampConstant of 1 or more stops the
        // content at once.
        verticalLocalVelocity = Mathf.Abs(verticalLocalVelocity) > Mathf.Abs(verticalDampVelocity) ? verticalLocalVelocity - verticalDampVelocity : 0f;
        horizontalLocalVelocity = Mathf.Abs(horizontalLocalVelocity) > Mathf.Abs(horizontalDampVelocity) ? horizontalLocalVelocity - horizontalDampVelocity : 0f;
    }

    private void SetVelocityForBoundaryHit()
    {
        if (vertical)
        {
            // For example, a boundary of 300, a position of 290 and a velocity of 20 give a
            // velocity of 10, so the content lands on 300. A position of 5 with a velocity of -10
            // gives -5, so it lands on 0.
            if (contentRectTransform.localPosition.y + verticalLocalVelocity > scrollRectBoundary.y)
            {
                verticalLocalVelocity = scrollRectBoundary.y - contentRectTransform.localPosition.y;
            }
            if (contentRectTransform.localPosition.y + verticalLocalVelocity < 0)
            {
                verticalLocalVelocity = -contentRectTransform.localPosition.y;
            }
        }

        if (horizontal)
        {
            if (contentRectTransform.localPosition.x + horizontalLocalVelocity > scrollRectBoundary.x)
            {
                horizontalLocalVelocity = scrollRectBoundary.x - contentRectTransform.localPosition.x;
            }

            if (contentRectTransform.localPosition.x + horizontalLocalVelocity < 0)
            {
                horizontalLocalVelocity = -contentRectTransform.localPosition.x;
            }
        }
    }

    private void Move()
    {
        if (vertical)
        {
            contentRectTransform.localPosition = contentRectTransform.localPosition + verticalLocalVelocity * Vector3.up;
        }
        if (horizontal)
        {
            contentRectTransform.localPosition = contentRectTransform.localPosition + horizontalLocalVelocity * Vector3.right;
        }
    }

    public void SetContentPage(RectTransform contentRectTransform)
    {
        this.contentRectTransform = contentRectTransform;
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        // For example, content 800 tall in a 500-tall viewport gives a boundary of 300. Content
        // shorter than the viewport gives a negative boundary, and the two clamps then hold the
        // content at 0.
        scrollRectBoundary = contentRectTransform.sizeDelta - new Vector2(rectTransform.rect.width, rectTransform.rect.height);
    }

    public void UpdateHeight()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        // Needs contentRectTransform to have been set by SetContentPage.
        scrollRectBoundary = contentRectTransform.sizeDelta - new Vector2(rectTransform.rect.width, rectTransform.rect.height);
    }

    public void OnBackButton()
    {
        // Forgetting all contacts makes the next FixedUpdate damp the velocity instead of
        // following a hand.
        ClearControllerList();
    }

    public void OnExitButton()
    {
        ClearControllerList();
    }

    private void ClearControllerList()
    {
        contactingControllerList.Clear();
    }
}
