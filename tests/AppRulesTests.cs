using NUnit.Framework;

public class AppRulesTests
{
    [SetUp]
    public void SetUp()
    {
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
}
