/*
 * Lets the player draw on a frame with the mouse, keeping currentTex as the live drawing and
 * savedTex as the last saved copy. Each enabled frame, it projects the frame's bounds into
 * viewport space and maps the cursor to 0..1 canvas coordinates. It then stamps brush circles from
 * the previous point to the current one. SaveTex refreshes savedTex on a frame click, on clearing,
 * on finishing and on export to the RawImage, and Undo copies it back. Done spins the frame,
 * writes savedTex to a JPG and loads scene 0.
 */
using System.IO;
using UnityEngine;
using ProtoTurtle.BitmapDrawing;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Painter : Singleton<Painter>
{
    public int resolution;
    public MeshRenderer frameRenderer;


    public Text coords;
    public Text EraserText;
    public bool Erasing;
    public Color[] allColors;

    // - - - - - (standart y: 1.4)
    const float aspectY = 1.4f;                                
    float right;                                            
    float left;
    float top;
    float bot;
    // - - - - -

    Texture2D currentTex;                                   // texture for painting: GET
    [HideInInspector]public Texture2D savedTex;                                     // saved texture SET


    public RawImage rawImg;

    public int BrushSize = 5;                               // size of brush
    public float LineDensity = 1f;                          // line consistency

    public Color BrushColor = Color.black;                          // color of brush
    public Color EraserColor = Color.white;
    private   Color currentBrushColor = Color.black;                           // brush color
    /// <summary>
    /// -Vector3.one means no stroke point exists yet, so Draw starts the stroke at the current
    /// point.
    /// </summary>
    Vector3 prevCoord = -Vector3.one;                       // previous position

    protected override void Awake()
    {
        base.Awake();

        // Both textures get the same size, which Graphics.CopyTexture between them requires. For
        // example, resolution 200 gives 200 by 280 pixels.
        frameRenderer.material.mainTexture = currentTex = new Texture2D(resolution, (int)(aspectY * resolution), TextureFormat.RGB24, false);
        currentTex.filterMode = FilterMode.Point;
        currentTex.wrapMode = TextureWrapMode.Clamp;
        currentTex.name = "current drawing";

        savedTex = new Texture2D(resolution, (int)(aspectY * resolution), TextureFormat.RGB24, false);
        savedTex.filterMode = FilterMode.Point;
        savedTex.wrapMode = TextureWrapMode.Clamp;
        savedTex.name = "final drawing";
        ClearTex();

        // A click on the frame stores the current drawing as the undo point.
        frameRenderer.GetComponent<ClickDetect>().action += SaveTex;             // to add save function

        enabled = false;
    }

    void Update()
    {
        // Margins are recomputed every frame, so the mapping follows the frame if it or the camera
        // moves.
        UpdateMargins();
        if(Input.GetMouseButtonDown(0)){
            SoundEffectsPlayer.Instance.Play("sfx-pencil", false, false, .9f, 1.1f);
        }
        if (Input.GetMouseButton(0))
        {
            Draw();
        }

        if (Input.GetMouseButtonUp(0))
        {
            SoundEffectsPlayer.Instance.Stop("sfx-pencil");
            // Ends the stroke, so the next press does not join it.
            prevCoord = -Vector3.one;
        }
    }

    // clear canvas function
    public void ClearTex()
    {
        for (int x = 0; x < currentTex.width; x++)
        {
            for (int y = 0; y < currentTex.height; y++)
            {
                currentTex.SetPixel(x, y, Color.white);
            }
        }

        currentTex.Apply();
        SaveTex();
    }

    // save painting record
    void SaveTex()
    {
        Graphics.CopyTexture(currentTex, savedTex);
        savedTex.Apply();
    }

    // all margins are used to determine the drawing boundary
    void UpdateMargins()
    {
        Bounds b = frameRenderer.bounds;
        Vector3 leftPoint = new Vector3(b.center.x - b.extents.x, b.center.y, 0);
        Debug.DrawLine(leftPoint, b.center, Color.magenta);
        left =  Camera.main.WorldToViewportPoint(leftPoint).x;

        Vector3 rightPoint = new Vector3(b.center.x + b.extents.x, b.center.y, 0);
        Debug.DrawLine(rightPoint, b.center, Color.green);
        right = Camera.main.WorldToViewportPoint(rightPoint).x;

        Vector3 topPoint = new Vector3(b.center.x, b.center.y + b.extents.y, 0);
        Debug.DrawLine(topPoint, b.center, Color.yellow);
        top = Camera.main.WorldToViewportPoint(topPoint).y;

        Vector3 botPoint = new Vector3(b.center.x, b.center.y - b.extents.y, 0);
        Debug.DrawLine(botPoint, b.center, Color.cyan);
        bot = Camera.main.WorldToViewportPoint(botPoint).y;
    }

    // draw with mouse
    void Draw()
    {
        // mouse position in viewport space
        Vector3 currentCoord = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        // filter scaled boundary
        if (!(currentCoord.x >= left && currentCoord.x <= right &&
            currentCoord.y <= top && currentCoord.y >= bot))
        {
            // Leaving the frame breaks the stroke, so re-entering does not draw a line across the
            // gap.
            prevCoord = -Vector3.one;
            return;
        }

        Vector3 coordinates = Vector3.zero;
        // Maps the frame's viewport span to 0..1. For example, left 0.2, right 0.6 and cursor x
        // 0.5 give 0.75.
        coordinates.x = Mathf.InverseLerp(left, right, currentCoord.x);
        coordinates.y = Mathf.InverseLerp(bot, top, currentCoord.y);
        coords.text = coordinates.ToString();

        if (prevCoord == -Vector3.one) prevCoord = coordinates;


        // draw with density
        Vector3 PC = prevCoord;

        // Stamps a circle, then moves at most LineDensity toward the target in 0..1 space, so
        // smaller values fill a fast stroke with more circles. For example, going from x 0.2 to
        // 0.5 with a LineDensity of 0.1 stamps at 0.2, 0.3 and 0.4. The point 0.5 is stamped as
        // the start of the next call.
        do
        {
            // x is mirrored: resolution 200 and x 0.25 give column 150, while y 0.5 gives row 0.5
            // × 1.4 × 200 = 140.
            currentTex.DrawFilledCircle(resolution - (int)(PC.x * resolution), (int)(PC.y * aspectY * resolution), BrushSize, currentBrushColor);
            PC = Vector3.MoveTowards(PC, coordinates, LineDensity);
        } while (PC != coordinates);

        currentTex.Apply();
        prevCoord = coordinates;
    }

    public void IncreaseBrush()
    {
        // Steps by 2 up to a cap of 10, for example 5, 7, 9, 10.
        BrushSize = Mathf.Min(BrushSize + 2, 10);
    }

    public void DecreaseBrush()
    {
        // Steps by 2 down to a floor of 1, for example 5, 3, 1.
        BrushSize = Mathf.Max(BrushSize - 2, 1);
    }

    public void Undo()
    {
        SoundEffectsPlayer.Instance.Play("sfx-button");
        // Restores the live drawing to the state of the last SaveTex.
        Graphics.CopyTexture(savedTex, currentTex);
        currentTex.Apply();
        frameRenderer.material.SetTexture(0, currentTex);
    }

    public void Done()
    {
        SaveTex();
        // The export and scene load wait until the 0.6 second spin completes.
        LeanTween.rotateAround(frameRenderer.gameObject, Vector3.forward, 360f, .6f).setEaseInOutBack().setOnComplete(
            () =>
            {
                ExportTexture();
                SceneManager.LoadScene(0);
            }
        );
    }

    public void SetColor( int l )
    {
        // Indexes allColors directly, so l must be a valid index.
        BrushColor = allColors[ l ];
        currentBrushColor = BrushColor;
    }

    public void ToggleEraser()
    {
        Erasing = !Erasing;
        if(Erasing)
        {
            EraserText.text = "Eraser ON";
            // The chosen color stays in BrushColor, so turning the eraser off restores it.
            currentBrushColor = EraserColor;
        }
        else
        {
            EraserText.text = "Eraser OFF";
            currentBrushColor = BrushColor;
        }
    }

    [ContextMenu("Export")]
    public void ExportTexture()
    {
        File.WriteAllBytes(Application.persistentDataPath + "/drawing.jpg", savedTex.EncodeToJPG());
    }

    [ContextMenu("Import")]
    public void ImportTexture()
    {
        var imageBytes = File.ReadAllBytes(Application.persistentDataPath + "/drawing.jpg");
        // LoadImage resizes currentTex to the image, and the SaveTex copy that follows needs both
        // textures to be the same size.
        currentTex.LoadImage(imageBytes);
        currentTex.Apply();
        SaveTex();
    }

    public void ExportToRawImg()
    {
        SaveTex();
        rawImg.texture = savedTex;
        
    }
}
