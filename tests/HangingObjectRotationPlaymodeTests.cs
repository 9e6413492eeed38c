/*
 * Play mode tests for the rotation behaviour on a child object. While held, rotations given as
 * speeds per second must turn the object by speed times frame time. After release, the object must
 * keep turning and then come to rest at a fixed angle within one second.
 */
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TestTools;

public class HangingObjectRotationPlaymodeTests
{
    HangingObjectRotationBehaviour rotatorBehaviour;

    Transform rotationObjectTransform;

    [SetUp]
    public void Initialize() 
    {
        // Turns about the right axis are applied to the object's parent.
        TestSetup.Reset();
        GameObject rotatingObject = new GameObject("RotatingObject");
        // Parenting lets the teardown remove both objects by destroying the parent.
        rotatingObject.transform.SetParent(new GameObject("RotationParent").transform);
        rotatorBehaviour = rotatingObject.AddComponent<HangingObjectRotationBehaviour>();
        rotatorBehaviour.Initialize();

        rotationObjectTransform = rotatingObject.transform;
    }


    [UnityTest]
    public IEnumerator HangingObjectRotatesAroundFaceNormalDuringInteraction()
    {
        Vector3 faceNormal = rotatorBehaviour.transform.position;
        float planeAngle = 45;

        rotatorBehaviour.RotateAroundFaceNormal(faceNormal, planeAngle);
        yield return null;

        // Euler angles come back in 0 to 360, so the expected angle must be positive. The angle is
        // a speed per second.
        Assert.AreEqual(planeAngle * Time.deltaTime, rotationObjectTransform.localEulerAngles.z, .001f);

        // Resets the rotation so later tests are not affected.
        rotatorBehaviour.RotateAroundFaceNormal(0);
    }

    [UnityTest]
    public IEnumerator HangingObjectRotatesAroundRightAxisDuringInteraction()
    {
        float angle = 45;

        rotatorBehaviour.RotateAroundRightAxis(Vector3.right, angle);
        yield return null;

        // World angles are read here, which include any rotation of the parent, whereas the
        // face-normal test reads the child's local angles.
        Assert.AreEqual(angle * Time.deltaTime, rotationObjectTransform.eulerAngles.x, .001f);

        rotatorBehaviour.RotateAroundRightAxis(Vector3.right, 0);
    }


    [UnityTest]
    public IEnumerator HangingObjectRotatesAroundFaceNormalAfterInteractionAndStops()
    {
        Vector3 faceNormal = rotatorBehaviour.transform.position;
        float angle = 10;
        float dampingConstant = 1;

        rotatorBehaviour.SetRotationDampingConstant(dampingConstant);
        // Dividing by the frame time makes the first frame's turn come to about 10 degrees.
        rotatorBehaviour.RotateAroundFaceNormal(faceNormal, angle / Time.deltaTime);
        yield return new WaitForSeconds(1f);

        
        // After release the object must drift past that first 10-degree step, and it must have
        // stopped within the one second waited.
        Assert.Less(angle, rotationObjectTransform.localEulerAngles.z);
        Assert.True(!rotatorBehaviour.IsRotating);
        Debug.Log(rotationObjectTransform.localEulerAngles.z);

        // With damping constant 1, the total turn must settle at 55 degrees, within a thousandth.
        Assert.AreEqual(55, rotationObjectTransform.localEulerAngles.z, .001f);
    }

    [UnityTest]
    public IEnumerator HangingObjectRotatesAroundRightAxisAfterInteractionAndStops()
    {
        Vector3 faceNormal = rotatorBehaviour.transform.position;
        float angle = 10;
        float dampingConstant = 1;

        rotatorBehaviour.SetRotationDampingConstant(dampingConstant);
        rotatorBehaviour.RotateAroundRightAxis(Vector3.right, angle / Time.deltaTime);
        yield return new WaitForSeconds(1f);


        Assert.Less(angle, rotationObjectTransform.eulerAngles.x);
        Assert.True(!rotatorBehaviour.IsRotating);
        Debug.Log(rotationObjectTransform.eulerAngles.x);

        // Expects the same rest angle as the face-normal case, measured on the world x angle.
        Assert.AreEqual(55, rotationObjectTransform.eulerAngles.x, .001f);
    }

    [TearDown]
    public void CleanUp()
    {
        // Destroying the parent also destroys the rotating child, and Unity removes both at the
        // end of the frame.
        Object.Destroy(rotationObjectTransform.parent.gameObject);
    }
}
