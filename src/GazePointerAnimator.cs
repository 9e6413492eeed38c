/*
 * Fades the gaze pointer by its distance to hotspots. Hotspot transforms are added through
 * SetHotspotTransforms to a list created in Awake, so registering must wait until Awake has run.
 * Each frame, Update finds the nearest active registered hotspot and turns that distance into an
 * alpha with MathManager's distance-interval proportion. It writes the alpha into the material's
 * _TintColor and leaves the colour channels untouched.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class handles the animations for map.
/// </summary>
public class GazePointerAnimator : MonoBehaviour
{
    /// <summary>
    /// This class will animate the gaze pointer for the map
    /// </summary>
    [SerializeField]
    private Material gazePointerMaterial;

    [SerializeField]
    private Transform hotspotViewController;

    List<Transform> hotspotTransforms;

    private Transform gazePointerTransform;

    private void Awake()
    {
        // Represents the gaze pointer look animation
        gazePointerTransform = this.transform;
        hotspotTransforms = new List<Transform>();
    }

    public void SetHotspotTransforms(Transform hotspotTransform)
    {
        hotspotTransforms.Add(hotspotTransform);
    }

    private void Update()
    {
        var color = gazePointerMaterial.GetColor("_TintColor");
        color.a = GetAlphaValueFromDistance(FindDistanceToNearestHotspot());
        gazePointerMaterial.SetColor("_TintColor", color);
    }

    private float FindClosestHotspotAngle()
    {
        // Starts at 360 so that any active hotspot's angle replaces it; with no active hotspot,
        // 360 is returned.
        var closestAngle = 360f;
        for (int i = 0; i < hotspotTransforms.Count; i++)
        {
            if (hotspotTransforms[i].gameObject.activeInHierarchy)
            {
                var angle = MathManager.Instance.GetAngleWithRespectToCamera(gazePointerTransform.position, hotspotTransforms[i].position);
                if (angle < closestAngle)
                {
                    closestAngle = angle;
                }
            }

        }
        return closestAngle;
    }

    private float FindDistanceToNearestHotspot()
    {
        // 50 is the cap: with no active hotspot, or none nearer than 50, the alpha is computed for
        // a distance of 50.
        var nearestDistance = 50f;

        for (int i = 0; i < hotspotTransforms.Count; i++)
        {
            // Inactive hotspots are skipped, so hidden ones do not brighten the pointer.
            if (hotspotTransforms[i].gameObject.activeInHierarchy)
            {
                var distance = Vector3.Distance(hotspotTransforms[i].position, gazePointerTransform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                }
            }
        }
        return nearestDistance;
    }


    private float GetAlphaValueFromAngle(float angle)
    {
        return MathManager.Instance.GetAngleIntervalProportion(angle);
    }

    private float GetAlphaValueFromDistance(float distance)
    {
        return MathManager.Instance.GetDistanceIntervalProportion(distance);
    }

}
