/*
 * Drives the drawing panel on a 40 by 30 screen so that every pixel of the drawing texture can be
 * compared as one character of a row string. SetUp builds the tool toggles, the thickness and
 * colour option lists, the panel and the draw tool under one inactive root, activates the root,
 * then initializes the tool and opens draw mode. Tests feed pointer strokes through Stroke and
 * clicks through Click, and read the result with Row and LineAt. TearDown sets the resolution back
 * to 1920 by 1080.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SFB;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The drawing tool as the tour scene wires it: the panel's serialized references are plain objects,
/// pointer events go to the panel's handlers and clicks to the click handlers of the buttons and toggles.
/// </summary>
public class DrawTests
{
    /// <summary>
    /// The screen size in pixels. Row walks x from 0 to W - 1, and LineAt indexes DrawnPixels as y
    /// * W + x; for example, (5, 10) is index 405.
    /// </summary>
    const int W = 40, H = 30;

    DrawToolController tool;
    DrawPanelController panel;
    LineController lines;
    RawImage screenShot, imageToDraw;
    Image cursorTip, thicknessImage, colorImage;
    Button cancel, save, undo;
    DrawOptionToggle drawTool, eraseTool, partialTool, thicknessTool, colorTool;
    Toggle[] thicknessOptions, colorOptions;
    GameObject erasingOptions;
    /// <summary>
    /// Counts DrawModeClosing events. It is zeroed after the handler is added, so only closings
    /// caused by the test itself are counted.
    /// </summary>
    int closings;

    [SetUp]
    public void SetUp()
    {
        TestSetup.Reset();
        Screen.SetResolution(W, H, true);
        var root = new GameObject("Canvas");
        // The root stays inactive while components are added and their serialized fields set, so
        // their Awake does not run until every reference is in place.
        root.SetActive(false);
        Add<EventSystem>(root);
        TestSetup.SetFields(Add<CursorManager>(root), ("handCursor", new MouseCursorData()), ("fakeCursor", Add<Image>(root).gameObject));
        lines = Add<LineController>(root);

        // Draw and erase share one group, and whole and partial erase share another, so turning
        // one on turns its partner off. The thickness and colour tools have no group.
        ToggleGroup tools = Add<ToggleGroup>(root), eraseTypes = Add<ToggleGroup>(root);
        drawTool = Tool(root, tools, true);
        eraseTool = Tool(root, tools, false);
        DrawOptionToggle wholeTool = Tool(root, eraseTypes, true);
        partialTool = Tool(root, eraseTypes, false);
        thicknessTool = Tool(root, null, false);
        colorTool = Tool(root, null, false);
        erasingOptions = Add<Image>(root).gameObject;
        var state = TestSetup.SetFields(Add<DrawStateController>(root), ("drawToggle", drawTool), ("eraseToggle", eraseTool), ("wholeToggle", wholeTool),
            ("partialToggle", partialTool), ("thicknessToggle", thicknessTool), ("colorToggle", colorTool), ("erasingOptionsPanel", erasingOptions));

        var thicknessGroup = Add<ToggleGroup>(root);
        thicknessOptions = Options(root, thicknessGroup, Color.white, Color.white, Color.white);
        // The three thickness options map in order to the values 1, 3 and 5.
        var thickness = TestSetup.SetFields(Add<ThicknessOptionsController>(root), ("toggleGroup", thicknessGroup), ("thicknessToggle", Toggle(thicknessTool)),
            ("thicknessToggleImage", thicknessImage = Add<Image>(root)), ("thicknessOptionToggles", thicknessOptions), ("thicknessValues", new[] { 1, 3, 5 }));
        var colorGroup = Add<ToggleGroup>(root);
        colorOptions = Options(root, colorGroup, Color.red, Color.green);
        var color = TestSetup.SetFields(Add<ColorOptionsController>(root), ("toggleGroup", colorGroup), ("colorToggle", Toggle(colorTool)),
            ("colorToggleImage", colorImage = Add<Image>(root)), ("colorOptionToggles", colorOptions));

        panel = TestSetup.SetFields(Add<DrawPanelController>(root), ("optionsController", state), ("thicknessOptionsController", thickness),
            ("colorOptionsController", color), ("CancelButton", cancel = Add<Button>(root)), ("SaveButton", save = Add<Button>(root)),
            ("undoButton", undo = Add<Button>(root)), ("screenShot", screenShot = Add<RawImage>(root)), ("imageToDraw", imageToDraw = Add<RawImage>(root)),
            ("cursorThicknessImage", cursorTip = Add<Image>(root)), ("lineController", lines));
        tool = TestSetup.SetFields(Add<DrawToolController>(root), ("drawPanelController", panel),
            ("nonVRCameraScreenshotController", TestSetup.SetFields(Add<ScreenshotController>(root), ("cam", Add<Camera>(root)))),
            ("mapCameraScreenshotController", TestSetup.SetFields(Add<ScreenshotController>(root), ("cam", Add<Camera>(root)))));
        // The panel and both images start hidden, so the first test can see ActivateDrawMode show
        // them.
        foreach (Component hidden in new Component[] { panel, screenShot, imageToDraw }) hidden.gameObject.SetActive(false);

        root.SetActive(true);
        tool.Initialize();
        tool.DrawModeClosing += () => closings++;
        closings = 0;
        tool.ActivateDrawMode(true);
    }

    [TearDown]
    public void TearDown()
    {
        Screen.SetResolution(1920, 1080, true);
    }

    /// <summary>
    /// Each component gets its own child object, so GetComponent on that object finds only this
    /// one.
    /// </summary>
    static T Add<T>(GameObject parent) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static Toggle Toggle(Component tool) => tool.GetComponent<Toggle>();

    static DrawOptionToggle Tool(GameObject root, ToggleGroup group, bool isOn)
    {
        var toggle = Add<Toggle>(root);
        toggle.isOn = isOn;
        toggle.group = group;
        // The DrawOptionToggle's toggle field is pointed at the Toggle on the same object.
        return TestSetup.SetFields(toggle.gameObject.AddComponent<DrawOptionToggle>(), ("toggle", toggle));
    }

    static Toggle[] Options(GameObject root, ToggleGroup group, params Color[] swatches)
    {
        return swatches.Select(swatch =>
        {
            var option = Add<Toggle>(root);
            option.group = group;
            // The first child Image stays plain, and the second carries the swatch colour and a
            // sprite; the thickness test compares against the sprite at GetChild(1).
            Add<Image>(option.gameObject);
            var image = Add<Image>(option.gameObject);
            image.color = swatch;
            image.sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, 4, 4), Vector2.zero);
            return option;
        }).ToArray();
    }

    static void Click(Component target)
    {
        var data = new PointerEventData(EventSystem.current);
        // Calls every IPointerClickHandler on the target directly, with no raycast, so a Button or
        // Toggle reacts as it would to a real click.
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(data);
    }

    /// <summary>Press at the first point, drag through the others, release at the last, as the EventSystem sends them.</summary>
    void Stroke(params int[] xy)
    {
        // Point i has x from xy[i] and y from xy[i + 1]. For example, Stroke(5, 10, 30, 10)
        // presses at (5, 10), begins the drag and drags at (30, 10), then releases there. A single
        // point gives only a press and a release.
        PointerEventData At(int i) => new PointerEventData(EventSystem.current) { position = new Vector2(xy[i], xy[i + 1]) };
        panel.OnPointerDown(At(0));
        for (int i = 2; i < xy.Length; i += 2)
        {
            if (i == 2) panel.OnBeginDrag(At(i));
            panel.OnDrag(At(i));
        }
        panel.OnPointerUp(At(xy.Length - 2));
    }

    /// <summary>One character per pixel of the drawing texture's row y: '.' clear, 'b' blue, 'r' red.</summary>
    string Row(int y)
    {
        var texture = (Texture2D)imageToDraw.texture;
        return new string(Enumerable.Range(0, W).Select(x =>
        {
            Color32 c = texture.GetPixel(x, y);
            // Alpha 0 reads as clear. Otherwise red above 128 is checked before blue, and any
            // other colour shows as '?'.
            return c.a == 0 ? '.' : c.r > 128 ? 'r' : c.b > 128 ? 'b' : '?';
        }).ToArray());
    }

    /// <summary>
    /// Returns the line of the first line pixel stored at (x, y); tests compare these IDs to tell
    /// pieces of a cut line apart.
    /// </summary>
    LineSegment LineAt(int x, int y) => lines.DrawnPixels[y * W + x].GetLinePixelByIndex(0).line;

    [Test]
    public void ActivateDrawMode_LaysBlankDrawingOverCameraScreenshot()
    {
        var shot = (Texture2D)screenShot.texture;
        var drawing = (Texture2D)imageToDraw.texture;
        Assert.That(new[] { shot.width, shot.height, drawing.width, drawing.height }, Is.EqualTo(new[] { W, H, W, H }));
        Assert.That(drawing.GetPixels32().All(c => c.a == 0));
        Assert.That(panel.gameObject.activeSelf && screenShot.gameObject.activeSelf && imageToDraw.gameObject.activeSelf);
        Assert.That(AppModes.Instance.DrawingIsActive());
        Assert.That(CursorManager.Instance.GetCurrentCursorType(), Is.EqualTo(CursorType.None));
    }

    [Test]
    public void PointerStroke_DrawsLine_UndoRemovesIt()
    {
        // Undo is clicked with nothing to undo, and the stroke after it must still draw normally.
        Click(undo);
        Stroke(5, 10, 12, 10, 30, 10);
        // The stroke from x 5 to 30 fills x 4 to 31 on row 10, one pixel past each end, while row
        // 13 stays clear.
        Assert.That(Row(10), Is.EqualTo("....bbbbbbbbbbbbbbbbbbbbbbbbbbbb........"));
        Assert.That(Row(13), Is.EqualTo(new string('.', W)));

        Click(undo);
        Assert.That(Row(10), Is.EqualTo(new string('.', W)));
    }

    [Test]
    public void WholeEraser_RemovesEveryLineItTouches_UndoBringsThemBack()
    {
        Stroke(5, 10, 30, 10);
        Stroke(5, 20, 30, 20);
        string drawn = Row(10);

        Click(eraseTool);
        // A single press at x 17 removes the whole first line but leaves the second, and the
        // erasing options panel is shown once the eraser is chosen.
        Stroke(17, 10);
        Assert.That(Row(10), Is.EqualTo(new string('.', W)));
        Assert.That(Row(20), Is.EqualTo(drawn));
        Assert.That(erasingOptions.activeSelf);

        Click(undo);
        Assert.That(Row(10), Is.EqualTo(drawn));
    }

    [Test]
    public void PartialEraser_SplitsLineInTwo_UndoJoinsIt()
    {
        Stroke(5, 10, 30, 10);
        string drawn = Row(10);
        int id = LineAt(5, 10).ID;

        Click(eraseTool);
        Click(partialTool);
        Stroke(17, 10);
        // The partial eraser clears x 16 to 18, and the two pieces get different IDs. Undo rejoins
        // them, so all three pixels checked below carry the original ID.
        Assert.That(Row(10), Is.EqualTo("....bbbbbbbbbbbb...bbbbbbbbbbbbb........"));
        Assert.That(LineAt(30, 10).ID, Is.Not.EqualTo(LineAt(5, 10).ID));

        Click(undo);
        Assert.That(Row(10), Is.EqualTo(drawn));
        Assert.That(new[] { LineAt(5, 10).ID, LineAt(17, 10).ID, LineAt(30, 10).ID }, Has.All.EqualTo(id));

        // A quick flick across the line, pressed before it, cuts it too
        Stroke(17, 2, 17, 18);
        Assert.That(Row(10)[17], Is.EqualTo('.'));
        Assert.That(LineAt(30, 10).ID, Is.Not.EqualTo(LineAt(5, 10).ID));
    }

    [Test]
    public void Options_SetThicknessAndColourOfNextStroke()
    {
        Click(thicknessTool);
        Click(thicknessOptions[2]);
        Assert.That(lines.Thickness, Is.EqualTo(5));
        Assert.That(thicknessImage.sprite, Is.SameAs(thicknessOptions[2].transform.GetChild(1).GetComponent<Image>().sprite));
        // Thickness 5 scales the cursor tip to 0.25. Choosing an option turns the thickness toggle
        // off, closing its list.
        Assert.That(cursorTip.transform.localScale.x, Is.EqualTo(0.25f).Within(1e-6));
        Assert.That(Toggle(thicknessTool).isOn, Is.False);

        Click(colorTool);
        Click(colorOptions[0]);
        Assert.That(colorImage.color, Is.EqualTo(Color.red));
        Assert.That(Toggle(colorTool).isOn, Is.False);

        Stroke(20, 15);
        // A single press at (20, 15) with thickness 5 in red colours x 15 to 25 on row 15.
        Assert.That(Row(15), Is.EqualTo("...............rrrrrrrrrrr.............."));
    }

    [Test]
    public void Save_WritesDrawingOverScreenshotAsJpg_NothingWhenCancelled()
    {
        ((Texture2D)screenShot.texture).SetPixels32(Enumerable.Repeat(new Color32(128, 128, 128, 255), W * H).ToArray());
        // The screenshot is first filled mid grey. The saved JPEG must show the thickness-3 line
        // as blue at (18, 10) and grey, within JPEG error, at (18, 22).
        Click(thicknessTool);
        Click(thicknessOptions[1]);
        Stroke(5, 10, 30, 10);
        string path = Path.Combine(Path.GetTempPath(), "draw-" + Guid.NewGuid() + ".jpg");
        StandaloneFileBrowser.NextSavePath = path;
        Click(save);

        var saved = new Texture2D(1, 1);
        Assert.That(saved.LoadImage(File.ReadAllBytes(path)));
        // The file is deleted before the second save, so the check at the end can only see a file
        // written by that save.
        File.Delete(path);
        Color32 line = saved.GetPixel(18, 10), background = saved.GetPixel(18, 22);
        Assert.That(new[] { saved.width, saved.height }, Is.EqualTo(new[] { W, H }));
        Assert.That(line.b - line.r, Is.GreaterThan(150));
        Assert.That(new[] { background.r, background.g, background.b }, Has.All.InRange(118, 138));

        // The second save runs without setting NextSavePath again and must leave no file behind,
        // as when the save is cancelled.
        Click(save);
        Assert.That(File.Exists(path), Is.False);
    }

    [Test]
    public void Cancel_ClearsDrawingAndUndoAndLeavesDrawMode()
    {
        Texture shot = screenShot.texture;
        Stroke(5, 10, 30, 10);
        Click(cancel);
        Frames.Run(1);

        Assert.That(closings, Is.EqualTo(1));
        Assert.That(AppModes.Instance.DrawingIsActive(), Is.False);
        Assert.That(panel.gameObject.activeSelf || screenShot.gameObject.activeSelf || imageToDraw.gameObject.activeSelf, Is.False);
        // The screenshot texture is destroyed on cancel, so Unity's overloaded null check on the
        // old reference is true.
        Assert.That(shot == null);
        Assert.That(lines.DrawnPixels, Has.All.Null);
        Assert.That(Row(10), Is.EqualTo(new string('.', W)));
        // Undo after cancel is clicked to check that it runs without error once the history has
        // been cleared.
        Click(undo);
    }

    [Test]
    public void UndoWholeErase_WhereTwoLinesCross_RestoresBothInOrder()
    {
        Stroke(5, 10, 30, 10);
        Click(colorTool);
        Click(colorOptions[0]);
        // The red vertical stroke crosses the blue line at x 17. Erasing there and undoing must
        // restore both rows character for character, including which colour shows at the crossing.
        Stroke(17, 2, 17, 25);
        string[] drawn = { Row(10), Row(20) };

        Click(eraseTool);
        Stroke(17, 10);
        Click(undo);
        Assert.That(new[] { Row(10), Row(20) }, Is.EqualTo(drawn));
    }

    [TestCase(false)]
    [TestCase(true)]
    public void Erasers_AtScreenEdges_TouchOnlyPixelsOnScreen(bool partial)
    {
        // A single dot sits at the right edge. The erasers then press at the left edge and on the
        // bottom and top rows, none of which reach the dot, so rows 9 to 11 must come back
        // unchanged.
        Stroke(W - 1, 10);
        string[] drawn = { Row(9), Row(10), Row(11) };

        Click(eraseTool);
        if (partial) Click(partialTool);
        Stroke(0, 11);
        Stroke(5, 0);
        Stroke(5, H - 1);
        Assert.That(new[] { Row(9), Row(10), Row(11) }, Is.EqualTo(drawn));
    }

    [Test]
    public void PartialErase_OfStrokeAlongScreenEdge_SplitsIt()
    {
        // The line lies along row 0 and the press is on row 1; the eraser still reaches the edge
        // row and splits the line in two.
        Stroke(5, 0, 30, 0);
        Click(eraseTool);
        Click(partialTool);
        Stroke(17, 1);
        Assert.That(Row(0), Is.EqualTo("....bbbbbbbbbbbb...bbbbbbbbbbbbb........"));
        Assert.That(LineAt(30, 0).ID, Is.Not.EqualTo(LineAt(5, 0).ID));
    }

    [Test]
    public void LineControllerSplit_OfLineCutTwice_GivesEachPieceItsOwnID()
    {
        // Builds a line straight through LineController, from x 5 to 30, then clears x 12 and 22
        // to cut it into three runs. The pixels on each side of both gaps are marked before the
        // pointer-down call.
        lines.CreateLineToDraw();
        for (int x = 5; x <= 30; x++) lines.AddLinePixel(x, 10);
        lines.ClearPixel(12, 10);
        lines.ClearPixel(22, 10);
        lines.MarkedPixelList = new[] { 11, 13, 21, 23 }.Select(x => { lines.MarkPixel(x, 10); return lines.GetPixel(x, 10); }).ToList();

        lines.PerformPointerDownBehaviour(20, 25);
        // Frames.Run(500) gives the split time to complete; each of the three runs must then carry
        // its own ID.
        Frames.Run(500);
        Assert.That(new[] { LineAt(5, 10).ID, LineAt(17, 10).ID, LineAt(30, 10).ID }, Is.Unique);
    }

    [Test]
    public void ClickingDrawTool_ClosesOpenOptionLists()
    {
        Click(thicknessTool);
        // Clicking the draw tool while the thickness list is open turns the thickness toggle off.
        Click(drawTool);
        Assert.That(Toggle(thicknessTool).isOn, Is.False);
    }
}
