using System;
using NUnit.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the panel test scene on the sample tour: the scene's objects are plain objects, and
/// its prefabs are put in Resources.
/// </summary>
public class TestSceneTests
{
    Transform prefabs;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        new GameObject("AssetController").AddComponent<AssetController>();
    }

    static Transform Child(Transform parent, string path, params Type[] components)
    {
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(RectTransform)).transform;
                child.SetParent(parent, false);
            }
            parent = child;
        }
        foreach (Type component in components)
        {
            parent.gameObject.AddComponent(component);
        }
        return parent;
    }

    Transform Prefab(string name, params Type[] components)
    {
        Transform prefab = Child(prefabs, name, components);
        Resources.Content["Prefabs/" + name] = prefab.gameObject;
        return prefab;
    }

    [Test]
    public void PanelSceneStart_OpensTheExamplePanelOfItsConfig()
    {
        Transform canvas = Child(new GameObject("TourSceneController").transform, "WindowViewController/NonVRWindow/Canvas", typeof(Canvas));
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        Transform view = Prefab("DesktopPanelView");
        Child(view, "UpperBar/Text", typeof(Text));
        Child(view, "UpperBar/BackButton", typeof(Button));
        Child(view, "UpperBar/ExitButton", typeof(Button));
        Child(view, "Page", typeof(Image));
        Child(view, "Page/Scroll View", typeof(ScrollRect));
        Child(view, "Page/Scroll View/Viewport", typeof(Mask), typeof(Image));
        Child(view, "ToolBar/ZoomBar/IncreaseButton", typeof(Button));
        Child(view, "ToolBar/ZoomBar/DecreaseButton", typeof(Button));
        Child(view, "ToolBar/ZoomBar/Percentage", typeof(Text));
        Prefab("ExpandingDesktopPanelPage", typeof(VerticalLayoutGroup));
        Prefab("DesktopPanelText", typeof(TextMeshProUGUI));
        Prefab("DesktopPanelImage", typeof(Image));

        new GameObject("PanelRefactoringController").AddComponent<PanelRefactoringController>();

        Assert.IsTrue(Frames.RunUntil(() => canvas.childCount > 0, 600));
        Transform panel = canvas.GetChild(0);
        Assert.IsTrue(panel.gameObject.activeSelf);
        Assert.AreEqual("Panel example", panel.Find("UpperBar/Text").GetComponent<Text>().text);
        Transform page = panel.Find("Page/Scroll View/Viewport").GetChild(0);
        StringAssert.StartsWith("An example panel", page.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.AreEqual("site_photo", page.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.IsTrue(AppModes.Instance.WindowIsActive());
    }
}
