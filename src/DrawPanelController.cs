using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;

public class DrawPanelController : MonoBehaviour,
                                   IPointerDownHandler,
                                   IPointerUpHandler,
                                   IBeginDragHandler,
                                   IDragHandler
{
    public System.Action DrawingCancelled;
    public System.Action DrawingSaved;

    public int thickness = 1;
    public Color32 lineColor = Color.white;

    [SerializeField] private DrawStateController optionsController;
    [SerializeField] private ThicknessOptionsController thicknessOptionsController;
    [SerializeField] private ColorOptionsController colorOptionsController;
    [SerializeField] private Button CancelButton;
    [SerializeField] private Button SaveButton;
    [SerializeField] private Button undoButton;
    [SerializeField] private RawImage screenShot;
    [SerializeField] private RawImage imageToDraw;
    [SerializeField] private Image cursorThicknessImage;
    [SerializeField] private LineController lineController;

    private Stack<UndoAction> undoStack;

    private Dictionary<DrawToolState, DrawOptionStrategy> drawStateDictionary;

    private DrawOptionStrategy currentDrawOption;

    private Texture2D drawingTexture;

    private DrawToolState drawToolState;

    private PointerEventData pointerEventData;

    private bool mouseWasOnCanvas = false;

    public void Initialize()
    {
        drawToolState = DrawToolState.Drawing;
        thicknessOptionsController.Initialize();
        colorOptionsController.Initialize();
        undoStack = new Stack<UndoAction>();
        AddEvents();

        drawStateDictionary = new Dictionary<DrawToolState, DrawOptionStrategy>();
        // Every DrawToolState raised by the options controller needs an entry here, or
        // SetDrawOption throws on lookup.
        drawStateDictionary.Add(DrawToolState.Drawing, new LineDrawingStrategy(lineController, this));
        drawStateDictionary.Add(DrawToolState.ErasingPartial, new PartialErasingStrategy(lineController, this));
        drawStateDictionary.Add(DrawToolState.ErasingWhole, new WholeErasingStrategy(lineController, this));

        SetDrawOption(DrawToolState.Drawing);
    }

    private void SetDrawOption(DrawToolState drawOption)
    {
        currentDrawOption = drawStateDictionary[drawOption];
    }

    private void AddEvents()
    {
        optionsController.DrawStateChanged += OnDrawToolStateChanged;
        CancelButton.onClick.AddListener(OnDrawingCancelled);
        thicknessOptionsController.ThicknessChanged += OnThicknessChanged;
        colorOptionsController.ColorChanged += OnColorChanged;
        optionsController.AnyToggleClicked += OnAnyToggleClicked;
        SaveButton.onClick.AddListener(OnDrawingSaved);
        undoButton.onClick.AddListener(() => OnUndoClicked());
    }


    private void OnDrawingCancelled()
    {
        // ClearDraw
        lineController.ClearAllData();

        // Clear stack
        undoStack.Clear();

        DrawingCancelled();
    }

    #region Thickness

    private void OnThicknessChanged(int thickness)
    {
        // So line thickness on LineController will be applied
        lineController.Thickness = thickness;
        ResizeCursorTip(thickness);
    }

    private void ResizeCursorTip(int thickness)
    {
        // Scale is 5% per thickness unit, e.g. thickness 10 gives scale 0.5.
        cursorThicknessImage.transform.localScale = thickness * 0.05f * Vector3.one;
    }
    #endregion

    #region Color

    private void OnColorChanged(Color32 color)
    {
        lineController.LineColor = color;
    }
    #endregion


    #region Undo

    private void OnUndoClicked()
    {
        // Undo on an empty stack does nothing.
        if (undoStack.Count > 0)
        {
            UndoAction undoAction = undoStack.Pop();

            // Execute undo operation
            undoAction.Execute();
        }
       
    }

    #endregion

    private void OnAnyToggleClicked()
    {
        thicknessOptionsController.CloseOptions();
        colorOptionsController.CloseOptions();
    }

    #region Save

    private void OnDrawingSaved()
    {
        var combinedImage = CombineTextures();

        // Encode it into a JPG
        var bytes = combinedImage.EncodeToJPG();
        Destroy(combinedImage);

        // To ask the file name and location, name extensions are given here
        var extensions = new[] {
            new ExtensionFilter("Image Files", "jpg", "jpeg")
        };

        var path = StandaloneFileBrowser.SaveFilePanel("Save Image", "", "Reality Check screenshot", extensions);
        // An empty or null path means the dialog was cancelled, so nothing is written.
        if (string.IsNullOrEmpty(path)) return;

        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// Draw the lines on top of non vr camera image and assign it to combinedImage
    /// </summary>
    private Texture2D CombineTextures()
    {
        // Pixel arrays are combined index by index, so the screenshot must have the same size as
        // the drawing texture, which comes from the screen size.
        Color32[] colors = (screenShot.texture as Texture2D).GetPixels32();

        // Why not simply use "imageToDraw.texture as Texture2D"?
        // Because, when I pass my pixels to the PixelsToDraw property to prepare
        // for this pixel array, it uses its own array. Not mine. 
        Color32[] linesColor = lineController.PixelsToDraw;

        Color32[] combinedTextures = new Color32[colors.Length];

        Texture2D combinedImage = new Texture2D(drawingTexture.width, drawingTexture.height);

        for (int i = 0; i < combinedTextures.Length; i++)
        {
            // The line alpha byte is passed as a float weight, so any non-zero alpha gives a
            // weight of at least 1 and the line colour replaces the screenshot pixel.
            combinedTextures[i] = Color32.Lerp(colors[i], linesColor[i], linesColor[i].a);
        }
        combinedImage.SetPixels32(combinedTextures);
        combinedImage.Apply();

        return combinedImage;
    }
    #endregion
    private void OnDrawToolStateChanged(DrawToolState newState)
    {
        SetDrawOption(newState);
    }

    public void AddImageToDraw(Texture2D texture)
    {
        screenShot.texture = texture;
    }

    /// <summary>
    /// Set InkPanel active when draw is active.
    /// </summary>
    /// <param name="value"></param>
    public void SetActive(bool value)
    {
        screenShot.gameObject.SetActive(value);
        // A new blank texture is made on both open and close, so earlier strokes are never carried
        // into the next session.
        CreateBlankImage();
        imageToDraw.gameObject.SetActive(value);
        gameObject.SetActive(value);
    }

    /// <summary>
    /// This method creates a blank texture to draw on and assigns it to the RawImage.
    /// </summary>
    private void CreateBlankImage()
    {
        // Must be same as main camera
        int width = Screen.width;
        int height = Screen.height;

        // Sized to the screen so pointer positions in pixels map directly to texture pixels.
        drawingTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);

        imageToDraw.texture = drawingTexture;

        //setting the PixelsToDraw property of lineController as the pixels of drawingTexture
        Color32[] pixels = new Color32[drawingTexture.width * drawingTexture.height];
        // The line controller writes into this array, which is why saving reads PixelsToDraw
        // instead of the texture.
        lineController.PixelsToDraw = pixels;

        lineController.Texture = drawingTexture;

        // Pixel structures must be built after PixelsToDraw and Texture are set, since they depend
        // on the new size.
        lineController.CreatePixelArray();
        lineController.WritePixels();
    }

    /// <summary>
    /// Destroy texture by all means
    /// </summary>
    public void ClearDrawing()
    {
        // Textures are not released automatically, so the old one is destroyed explicitly before
        // references are dropped.
        Destroy(imageToDraw.texture);
        lineController.Texture = null;
        imageToDraw.texture = null;
    }

    /// <summary>
    /// This is where the behavior of mouse with begin drag is happening
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        currentDrawOption.PerformBeginDragBehaviour(Mathf.RoundToInt(eventData.position.x), Mathf.RoundToInt(eventData.position.y));
    }

    /// <summary>
    /// This is where the behavior of mouse with drag is happening
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        currentDrawOption.PerformDragBehaviour(Mathf.RoundToInt(eventData.position.x),
            Mathf.RoundToInt(eventData.position.y));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        currentDrawOption.PerformPointerDownBehaviour(Mathf.RoundToInt(eventData.position.x), Mathf.RoundToInt(eventData.position.y));
    }

    private void CloseActiveOptions()
    {
        thicknessOptionsController.CloseOptions();
        colorOptionsController.CloseOptions();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        currentDrawOption.PerformPointerUpBehaviour();
    }

    private void Update()
    {
        UpdateCursorThicknessImage();
    }

    private void UpdateCursorThicknessImage()
    {
        // Move the image to mouse position in order to show thickness 
        pointerEventData = new PointerEventData(EventSystem.current);
        // Set required parameters, in this case, mouse position
        pointerEventData.position = Input.mousePosition;

        // Create a list of Raycast Results
        List<RaycastResult> results = new List<RaycastResult>();

        // Raycast using the Graphics Raycaster and mouse click position
        EventSystem.current.RaycastAll(pointerEventData, results);

        if (results.Count > 0)
        {
            if (results[0].gameObject.Equals(imageToDraw.gameObject))
            {
                // The flag limits SetActive calls to the moment the mouse enters or leaves the
                // canvas.
                if (!mouseWasOnCanvas)
                {
                    cursorThicknessImage.gameObject.SetActive(true);
                    mouseWasOnCanvas = true;
                }

                Vector2 movePos;
                Vector2 localPoint;

                RectTransform cursorImgRect = cursorThicknessImage.rectTransform;
                RectTransform drawingImgRect = imageToDraw.rectTransform;
                Rect drawingImgWorldRect = drawingImgRect.rect;

                // Converts to a centre-based offset, e.g. mouse x 1200 on a 1920-wide screen gives
                // 240.
                localPoint.x = Input.mousePosition.x - Screen.width / 2;
                localPoint.y = Input.mousePosition.y - Screen.height / 2;

                // Scales the screen offset into the image rect's units, so this assumes the image
                // is centred on the screen.
                movePos.x = localPoint.x * (drawingImgWorldRect.width / Screen.width);
                movePos.y = localPoint.y * (drawingImgWorldRect.height / Screen.height);


                cursorImgRect.anchoredPosition = movePos;
            }

            else
            {
                if (mouseWasOnCanvas)
                {
                    cursorThicknessImage.gameObject.SetActive(false);
                    mouseWasOnCanvas = false;
                }
            }

        }
        else
        {
            if (mouseWasOnCanvas)
            {
                cursorThicknessImage.gameObject.SetActive(false);
                mouseWasOnCanvas = false;
            }
        }
    }

    public void AddUndoStack(UndoAction undoAction)
    {
        undoStack.Push(undoAction);
    }
}
