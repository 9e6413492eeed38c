/*
 * Measures angles and distances relative to a camera transform. The angle is between two points as
 * seen from the camera, and each value maps through a clamped linear ramp that gives 1 at the
 * lower bound and 0 at the upper bound.
 */
using UnityEngine;

public class MathManager : MonoBehaviour {
  #region Instance
  private static MathManager instance;
  public static MathManager Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<MathManager>();
      }
      return instance;
    }
  }
  #endregion

  #region Constants
  const float ANGLE_UPPERBOUND = 30f;
  const float ANGLE_LOWERBOUND = 2f;

  const float DISTANCE_UPPERBOUND = 40f;
  const float DISTANCE_LOWERBOUND = 0f;
  #endregion

  #region Components
  [SerializeField]
  private Transform ovrCamera;
  #endregion

  #region Functions
  //GetDistToCam(P1), GetDistToCam(P2), Angle(A2,A1)
  public float GetAngleWithRespectToCamera(Vector3 p1, Vector3 p2) {
    // Angle in degrees, from 0 to 180, between the camera-to-p1 and camera-to-p2 vectors.
    return Vector3.Angle(GetDistanceToCamera(p1), GetDistanceToCamera(p2));
  }

  private Vector3 GetDistanceToCamera(Vector3 point) {
    return point - ovrCamera.position;
  }

  public float GetAngleIntervalProportion(float angle) {
    // Inverted ramp: 2 degrees or less gives 1, 30 or more gives 0, and 16 gives (16-30)/(2-30) =
    // 0.5.
    return Mathf.Clamp((angle - ANGLE_UPPERBOUND) / (ANGLE_LOWERBOUND - ANGLE_UPPERBOUND), 0f, 1f);
  }

  public float GetDistanceIntervalProportion(float distance) {
    // A distance of 0 gives 1, 40 or more gives 0, and 10 gives (10-40)/(0-40) = 0.75; negative
    // distances clamp to 1.
    return Mathf.Clamp((distance - DISTANCE_UPPERBOUND) / (DISTANCE_LOWERBOUND - DISTANCE_UPPERBOUND), 0f, 1f);
  }
  #endregion
}
