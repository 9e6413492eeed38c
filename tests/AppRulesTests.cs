/*
 * Tests two shared singletons: the app mode flags, which switch on and off independently and
 * combine into one flag value, and the event manager. The event manager tests check that handlers
 * for an event's type run in the order they were added, that a handler may trigger another event,
 * and that a handler whose owner was destroyed is skipped.
 */
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;

public class AppRulesTests
{
    [SetUp]
    public void SetUp()
    {
        // Runs before every test so that AppModes and EventManager, reached through their Instance
        // properties, start from the state TestSetup.Reset gives them.
        TestSetup.Reset();
    }

    [Test]
    public void AppModesAreIndependentFlags()
    {
        AppModes modes = AppModes.Instance;
        modes.SetMapActive(true);
        modes.SetWindowActive(true);
        modes.SetDrawingActive(true);
        modes.SetMapActive(false);

        Assert.IsFalse(modes.MapIsActive());
        Assert.IsTrue(modes.WindowIsActive());
        Assert.IsTrue(modes.DrawingIsActive());
        Assert.IsFalse(modes.UserGuideIsActive());
        Assert.AreEqual(AppMode.Window | AppMode.Drawing, modes.CurrentMode);
    }

    [Test]
    public void EventsReachTheHandlersOfTheirTypeInOrderAndMayNest()
    {
        List<string> calls = new List<string>();
        EventManager events = EventManager.Instance;
        events.AddListener<ReadyToChangeSceneEvent>(e => calls.Add("first"));
        events.AddListener<ToggleMapsEvent>(e => {
            calls.Add("maps " + e.ToggleState);
            events.TriggerEvent(new ReadyToChangeSceneEvent());
        });
        events.AddListener<ReadyToChangeSceneEvent>(e => calls.Add("second"));

        events.TriggerEvent(new ToggleMapsEvent(true));
        events.TriggerEvent(new UpdateNowEvent());

        // The scene-change event triggered inside the maps handler reaches both of its handlers
        // before the maps handler returns. They run in the order they were added, even though the
        // maps handler was added between them. UpdateNowEvent has no handler and adds nothing.
        CollectionAssert.AreEqual(new[] { "maps True", "first", "second" }, calls);
    }

    [Test]
    public void HandlersOfDestroyedObjectsAreNotCalled()
    {
        int calls = 0;
        GameObject owner = new GameObject("Owner");
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(owner.AddComponent<Counter>().Count);
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(e => calls++);
        // Unity finishes a Destroy at the end of a frame, so Frames.Run is called before the event
        // is triggered.
        Object.Destroy(owner);
        Frames.Run();

        EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());

        Assert.AreEqual(1, calls);
    }

    class Counter : MonoBehaviour
    {
        public void Count(ReadyToChangeSceneEvent e)
        {
            // Fails the test outright if reached, so the count check does not have to prove on its
            // own that this handler was skipped.
            Assert.Fail("handler of a destroyed object called");
        }
    }
}
