using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TestTools;

public class HangingObjectMovementPlayModeTests
{
    private HangingObjectMovementBehaviour scrollerBehaviour;

    private Vector3 localPosition;
    float rightBoundary, leftBoundary, upperBoundary, lowerBoundary, frontBoundary, backBoundary;

    [SetUp]
    public void Setup() 
    {
        // In VR the object moves only near the main camera.
        TestSetup.Reset();
        PlatformConfigurator.Instance.ConfigPlatform(true);
        new GameObject("Camera").AddComponent<Camera>().tag = "MainCamera";

        GameObject hangingObject = new GameObject("HangingObject");
        scrollerBehaviour = hangingObject.AddComponent<HangingObjectMovementBehaviour>();
        scrollerBehaviour.Initialize();
        localPosition = scrollerBehaviour.transform.localPosition;

        Vector3 objectBoundariesMax = new Vector3(5, 5, 5);
        Vector3 objectBoundariesMin = new Vector3(-5, -5, -5);
        // Every test starts with the object limited to a box from -5 to 5 on each axis.
        scrollerBehaviour.SetBoundaries(objectBoundariesMax, objectBoundariesMin);
    }



    [UnityTest]
    public IEnumerator HangingObjectMovesDuringInteraction()
    {
        Vector3 movement = new Vector3(.5f, .5f, .5f);
        scrollerBehaviour.MoveDuringInteraction(movement);
        yield return new WaitForFixedUpdate();
        // Movement during interaction must be applied directly by the next physics step, as a
        // speed per second.
        Assert.AreEqual(localPosition + movement * Time.deltaTime, scrollerBehaviour.transform.localPosition);
    }


    [UnityTest]
    public IEnumerator HangingObjectMovesAfterInteractionAndStops()
    {
        Vector3 movement = new Vector3(.01f, .01f, .01f);
        scrollerBehaviour.MoveDuringInteraction(movement);
        yield return new WaitForSeconds(3f);

        // After release the object must keep drifting past the offset of the first frame and then
        // come to rest within 3 seconds.
        Assert.Greater(scrollerBehaviour.ScrollerTransform.localPosition.x, localPosition.x + movement.x * Time.deltaTime);
        Assert.Greater(scrollerBehaviour.ScrollerTransform.localPosition.y, localPosition.y + movement.y * Time.deltaTime);
        Assert.Greater(scrollerBehaviour.ScrollerTransform.localPosition.z, localPosition.z + movement.z * Time.deltaTime);

        Assert.True(!scrollerBehaviour.IsMoving);
    }


    [UnityTest]
    public IEnumerator HangingObjectHitsBoundariesDuringInteraction()
    {
        // Starting at x -4.7, a -0.5 step would reach -5.2, so x is clamped to -5. Y moves from
        // -4.7 to -4.9 and stays inside.
        Vector3 movement = new Vector3(-.5f, -.2f);
        scrollerBehaviour.SetPosition(new Vector3(-4.7f, -4.7f, 0));
        scrollerBehaviour.MoveDuringInteraction(movement / Time.deltaTime);
        yield return new WaitForFixedUpdate();

        // Compare without rounding errors
        Assert.AreEqual(-5f, scrollerBehaviour.ScrollerTransform.localPosition.x, 0.0005f);
        Assert.AreEqual(-4.9f, scrollerBehaviour.ScrollerTransform.localPosition.y, 0.0005f);
    }

    [UnityTest]
    public IEnumerator HangingObjectMovesWithinBoundariesOutsideVR()
    {
        PlatformConfigurator.Instance.ConfigPlatform(false);
        Vector3 movement = new Vector3(-.5f, .2f);
        scrollerBehaviour.SetPosition(new Vector3(-4.7f, 0, 0));
        scrollerBehaviour.MoveDuringInteraction(movement / Time.deltaTime);
        yield return new WaitForFixedUpdate();

        Assert.AreEqual(-5f, scrollerBehaviour.ScrollerTransform.localPosition.x, 0.0005f);
        Assert.AreEqual(.2f, scrollerBehaviour.ScrollerTransform.localPosition.y, 0.0005f);
    }

    [UnityTest]
    public IEnumerator HangingObjectHitsBoundariesAfterInteraction() 
    {
        Vector3 movement = new Vector3(.2f, .7f);
        scrollerBehaviour.MoveDuringInteraction(movement / Time.deltaTime);
        yield return new WaitForSeconds(1f);
        // The step falls by 7% of the first one each physics step, so the drift adds up to 7.65
        // first steps: x has to settle at 1.53 and y must be clamped at the upper bound of 5.
        Assert.AreEqual(1.53f, scrollerBehaviour.ScrollerTransform.localPosition.x, 0.0005f);
        Assert.AreEqual(5f, scrollerBehaviour.ScrollerTransform.localPosition.y, 0.0005f);
    }

    [TearDown]
    public void CleanUp()
    {
        // Resets movement first so leftover momentum does not carry into the next test's setup.
        scrollerBehaviour.ResetMovement();
        scrollerBehaviour.transform.localPosition = Vector3.zero;
        Object.Destroy(scrollerBehaviour.gameObject);
        Object.Destroy(Camera.main.gameObject);
    }
}
