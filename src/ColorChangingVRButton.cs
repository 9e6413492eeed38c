/*
 * Tints a button's images and optional label each frame by how near the closest tracked hand point
 * is. Start looks up two hand models by name under the LeapHandController object. Update takes the
 * palm and five fingertip distances of each active hand, keeps the smallest, and blends between
 * the two colors from that.
 */
using Leap.Unity;

using UnityEngine;
using UnityEngine.UI;

public class ColorChangingVRButton : MonoBehaviour {
    [SerializeField]
    private Image[] images;
    [SerializeField]
    private Text text;
    public Color initialColor = new Color(0, 0.5f, 0.5f, 1);
    public Color targetColor = new Color(0, 1, 1, 1);

    private HandModel[] hands;

    private Transform buttonTransform;

    /// <summary>
    /// Distance in world units at which the tint fully reaches initialColor; for example 0.1 gives
    /// t = 0.5, so the color sits halfway between targetColor and initialColor.
    /// </summary>
    private float maxHandDistance = 0.2f;

    private void Awake() {
        buttonTransform = transform;
        hands = new HandModel[2];
    }

    private void Start() {
        Transform leapControllerObj = GameObject.Find("LeapHandController").transform;
        hands[0] = leapControllerObj.Find("CleanRobotFullLeftHand").GetComponent<HandModel>();
        hands[1] = leapControllerObj.Find("CleanRobotFullRightHand").GetComponent<HandModel>();
    }

    private void Update () {
        ChangeColor(FindClosestHandDistance());
    }

    private void ChangeColor(float closestHandDistance) {
        Color tempColor = Color.Lerp(targetColor, initialColor, Mathf.Clamp01(closestHandDistance / maxHandDistance));
        for (int i = 0; i < images.Length; i++) {
            images[i].color = tempColor;
        }
        if (text != null) {
            text.color = tempColor;
        }
    }

    private float FindClosestHandDistance() {
        // Starting value used when no hand is active; 1000 / 0.2 clamps to 1, so the button shows
        // initialColor.
        float distance = 1000f;

        for (int i = 0; i < hands.Length; i++) {
            if(hands[i].gameObject.activeInHierarchy) {
                distance = Mathf.Min(Vector3.Distance(hands[i].palm.position, buttonTransform.position), distance);
                for (int j = 0; j < 5; j++) {
                    distance = Mathf.Min(Vector3.Distance(hands[i].fingers[j].GetTipPosition(), buttonTransform.position), distance);
                }
            }
            
        }

        return distance;
    }
}
