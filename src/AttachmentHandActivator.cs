/*
 * Shows and hides separate left and right attachment hand objects. The left one follows the
 * tracked hand model: its begin event shows the object and its finish event hides it. The right
 * one changes only through its public methods.
 */
using UnityEngine;
using Leap.Unity;
using Leap.Unity.Animation;

public class AttachmentHandActivator : MonoBehaviour
{
    [SerializeField] private GameObject leftAttachmentHand;
    [SerializeField] private GameObject rightAttachmentHand;

    [SerializeField] private TransformTweenBehaviour transformTweenBehaviour;
    [SerializeField] private HandModelBase handModelBase;

    /// <summary>
    /// Runs in Awake, so the tween is put at its start before Start subscribes to the hand events.
    /// </summary>
    private void Awake()
    {
       transformTweenBehaviour.SetTargetToStart();
    }

    void Start()
    {
        // Subscribed in Start rather than Awake, so the hand model reference has been deserialized
        // by then.
        handModelBase.OnBegin += ActivateLeftHandUI;
        handModelBase.OnFinish += DeactivateLeftHandUI;
    }

    public void ActivateLeftHandUI()
    {
        leftAttachmentHand.SetActive(true);
    }

    public void DeactivateLeftHandUI()
    {
        leftAttachmentHand.SetActive(false);
    }

    public void ActivateRightHandUI()
    {
        rightAttachmentHand.SetActive(true);
    }

    public void DeactivateRightHandUI()
    {
        rightAttachmentHand.SetActive(false);
    }
}
