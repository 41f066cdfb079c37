// The player: it does the engine's part for the game's scripts. It builds the prefabs and the scenes in
// code, setting each script's fields as Unity's inspector would, and runs the frames from the mouse input
// read on standard input, one line a step: `x y b [n]`, the mouse at screen pixel (x, y) (origin bottom
// left), the left button held when b is 1, for n frames (1 when left out) of 1/60 s. It stops at the end
// of the input. Its one argument is the scene to open first (0, the main menu, when left out).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Root objects made by Make that wait to be switched on. Activate turns them on and empties
    /// the list. Register empties it without turning them on, so the prefab roots stay inactive.
    /// </summary>
    static readonly List<GameObject> sRoots = new List<GameObject>();
    /// <summary>
    /// Besides holding the face prefab, this field tells Register whether it has already run.
    /// </summary>
    static Transform sFacePrefab;
    static Transform sBodyPrefab;

    public static void Main(string[] args)
    {
        // Register must come first: Load calls Scenes[index], and Register is what fills Scenes.
        Register();
        Frames.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Text after '#' is dropped, and the rest is split on whitespace. A blank line or a
            // comment-only line gives fewer than three fields and is skipped.
            string[] step = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (step.Length < 3) continue;
            // Invariant culture, so "12.5" parses the same in every locale. The mouse z stays 0.
            Vector3 mouse = new Vector3(float.Parse(step[0], CultureInfo.InvariantCulture), float.Parse(step[1], CultureInfo.InvariantCulture));
            int frames = step.Length > 3 ? int.Parse(step[3]) : 1;
            // The button counts as held only when the third field is exactly "1". For example,
            // "400 300 1 5" runs five frames at (400, 300) with the button held. Only the first of
            // those frames sees a press, and only if the previous step had the button released.
            for (int i = 0; i < frames; i++) Frames.Run(mouse, step[2] == "1");
        }
    }

    /// <summary>Once: the sound player, the prefabs, and the builder of each scene.</summary>
    public static void Register()
    {
        // A repeat call does nothing, so the prefabs and scene builders are made once.
        if (sFacePrefab != null) return;
        SoundEffectsPlayer.Instance.Init(new SoundEffectsPlayerInitData());
        sFacePrefab = BuildFace();
        sBodyPrefab = BuildBody();
        // Prefabs stay inactive, outside the scenes.
        sRoots.ForEach(UnityEngine.Object.DontDestroyOnLoad);
        // Without this, the next scene's Activate would switch the prefab roots on together with
        // the scene's own roots. The roots cleared here include the chin roots that BuildChin
        // makes.
        sRoots.Clear();
        // Scene indexes: 0 is the menu, 1 the game, 2 the line-up. PosIdentifierPhase loads 0 when
        // a round ends.
        Frames.Scenes[0] = BuildMenu;
        Frames.Scenes[1] = BuildGame;
        Frames.Scenes[2] = BuildLineUp;
    }

    static void BuildMenu()
    {
        // Each builder ends with Activate, so a script's Awake (run by Unity when its object first
        // becomes active) sees every field already set.
        Camera(Make("Main Camera", null).transform, true);
        Make("ClickManager", null).AddComponent<ClickManager>();
        MainMenu menu = Make("Menu", null).AddComponent<MainMenu>();
        Button(Make("Canvas", null).transform, "Start", 0, 0, 3, 1, menu.StartGame);
        Activate();
    }

    static void BuildGame()
    {
        Make("ClickManager", null).AddComponent<ClickManager>();
        CameraManager cameras = Make("CameraManager", null).AddComponent<CameraManager>();
        cameras.PerspGameObj = Make("Perspective view", null);
        cameras.CameraPer = Camera(cameras.PerspGameObj.transform, false);
        // Passing active false keeps this root out of sRoots, so Activate leaves the drawing view
        // off until a phase turns it on.
        cameras.OrtGameObj = Make("Drawing view", null, 0, 0, false);
        cameras.CameraOrt = Camera(cameras.OrtGameObj.transform, true);
        cameras.CanvasOver = Make("CanvasOver", null);
        cameras.CanvasSpace = Make("CanvasSpace", null);

        GameObject painterRoot = Make("Painter", cameras.OrtGameObj.transform);
        // The painter is a child, so Make leaves it active. It is switched off here so it stays
        // off after Activate; DrawPhase holds it as mPainter.
        painterRoot.SetActive(false);
        Painter painter = painterRoot.AddComponent<Painter>();
        painter.resolution = 100;
        painter.LineDensity = 0.01f;
        GameObject frame = Make("Frame", painterRoot.transform, -2, 0);
        // The frame is 4 by 5.6 units, centred at x = -2 in the drawing view. Its collider and
        // ClickDetect take the clicks on the drawing area.
        frame.transform.localScale = new Vector3(4, 5.6f, 1);
        painter.frameRenderer = frame.AddComponent<MeshRenderer>();
        frame.AddComponent<BoxCollider2D>();
        frame.AddComponent<ClickDetect>();
        painter.coords = Make("Coords", cameras.CanvasSpace.transform, -2, 4).AddComponent<Text>();
        painter.EraserText = Make("Eraser state", cameras.CanvasSpace.transform, 2, -3).AddComponent<Text>();
        painter.EraserText.text = "Eraser OFF";
        // The colour buttons below are made from this array's length, so adding a colour adds a
        // button.
        painter.allColors = new[] { Color.black, Color.red, Color.green, Color.blue };
        painter.rawImg = Make("Sketch", cameras.CanvasOver.transform, -4, 2).AddComponent<RawImage>();

        ControlProgressManager progress = Make("ControlProgressManager", null).AddComponent<ControlProgressManager>();
        progress.PrefabFace = sFacePrefab;
        progress.mFacePivot = Make("Face pivot", null).transform;
        Make("TimerGame", null).AddComponent<TimerGame>();

        // All the phase scripts share one object. Each phase's EndPhase moves
        // ControlProgressManager.mCurrentPhase on and calls RunningProgress.
        GameObject phases = Make("Phases", null);
        phases.AddComponent<LookPhase>();
        phases.AddComponent<PosLookPhase>();
        DrawPhase draw = phases.AddComponent<DrawPhase>();
        draw.mPainter = painterRoot;
        phases.AddComponent<PosDrawPhase>();
        IdentifierPhase identifier = phases.AddComponent<IdentifierPhase>();
        identifier.mBodyPrefab = sBodyPrefab;
        // The line-up bodies stand on four pivots at y = -1.
        identifier.mPivots = Pivots(Make("Line-up", null).transform, -1);
        phases.AddComponent<PosIdentifierPhase>().mResultText = Make("Result", cameras.CanvasOver.transform, 0, 4).AddComponent<Text>();

        // The tool buttons go on CanvasSpace, which PosDrawPhase hides when the drawing ends.
        Transform tools = cameras.CanvasSpace.transform;
        // The tools form a column at x = 4.5, from y = 4 down to y = -2, one unit apart.
        Button(tools, "Finish", 4.5f, 4, 1.8f, 0.7f, draw.StartPosDrawPhase);
        Button(tools, "Brush +", 4.5f, 3, 1.8f, 0.7f, painter.IncreaseBrush);
        Button(tools, "Brush -", 4.5f, 2, 1.8f, 0.7f, painter.DecreaseBrush);
        Button(tools, "Undo", 4.5f, 1, 1.8f, 0.7f, painter.Undo);
        Button(tools, "Clear", 4.5f, 0, 1.8f, 0.7f, painter.ClearTex);
        Button(tools, "Eraser", 4.5f, -1, 1.8f, 0.7f, painter.ToggleEraser);
        Button(tools, "Save", 4.5f, -2, 1.8f, 0.7f, painter.Done);
        for (int i = 0; i < painter.allColors.Length; i++)
        {
            // This copy gives each lambda its own index. Capturing i itself would make every
            // button call SetColor(4), the value i holds after the loop. The buttons sit at x =
            // -5, -4, -3 and -2.
            int colour = i;
            Button(tools, "Colour " + i, -5 + i, -4, 0.8f, 0.8f, () => painter.SetColor(colour));
        }
        Activate();
    }

    static void BuildLineUp()
    {
        Camera(Make("Main Camera", null).transform, true);
        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        manager.facePrefab = sFacePrefab;
        manager.facePivot = Make("Face pivot", null, 0, 2).transform;
        // The line-up scene puts its four pivots lower, at y = -2.5, and its face pivot at (0, 2).
        manager.pivotList = Pivots(Make("Pivots", null).transform, -2.5f);
        Activate();
    }

    /// <summary>
    /// The face prefab, built once by Register. Its fields are set by hand, as the inspector would
    /// set them.
    /// </summary>
    static Transform BuildFace()
    {
        GameObject root = Make("Face", null);
        Face face = root.AddComponent<Face>();
        face.hair = Part(root, "hair");
        face.head = Part(root, "head");
        face.earLeft = new Ear { ear = Part(root, "ear left"), earEarring = Part(root, "earring left") };
        face.earRight = new Ear { ear = Part(root, "ear right"), earEarring = Part(root, "earring right") };
        face.eyeLeft = Eye(root, "left");
        face.eyeRight = Eye(root, "right");
        face.component = new hasComponent();
        face.nose = Part(root, "nose");
        face.mustache = Part(root, "mustache");
        face.mouth = Part(root, "mouth");
        face.beard = Part(root, "beard");
        // Chins are separate roots from BuildChin, chosen from chinList and placed at this pivot,
        // one unit below the face centre.
        face.chinPivot = Make("chin pivot", root.transform, 0, -1).transform;
        face.chinList = new[] { BuildChin("chin round"), BuildChin("chin square") };
        face.hairSprites = Sprites("hair", 12);
        face.headSprites = Sprites("head", 3);
        face.earSprites = Sprites("ear", 2);
        face.earEarringSprites = Sprites("earring", 2);
        face.eyeOpenSprites = Sprites("eye open", 3);
        face.eyeCloseSprites = Sprites("eye closed", 3);
        face.eyebrowSprites = Sprites("eyebrow", 3);
        face.noseSprites = Sprites("nose", 3);
        face.mustacheSprites = Sprites("mustache", 3);
        face.mouthSprites = Sprites("mouth", 3);
        face.beardSprites = Sprites("beard", 3);
        face.hairColors = new[] { new Color(0.1f, 0.08f, 0.06f), new Color(0.45f, 0.28f, 0.12f), new Color(0.9f, 0.8f, 0.45f), new Color(0.65f, 0.22f, 0.08f) };
        // This shares the same array as hairColors, so a change to one list changes the other.
        face.facialHairColors = face.hairColors;
        face.earEarringColors = new[] { new Color(1f, 0.84f, 0f), new Color(0.75f, 0.75f, 0.75f) };
        face.skinColors = new[] { new Color(1f, 0.86f, 0.75f), new Color(0.87f, 0.67f, 0.5f), new Color(0.55f, 0.38f, 0.26f) };
        return root.transform;
    }

    static Transform BuildChin(string name)
    {
        GameObject root = Make(name, null);
        Chin chin = root.AddComponent<Chin>();
        chin.chin = Part(root, "chin");
        chin.goatee = Part(root, "goatee");
        chin.goateeSprites = Sprites("goatee", 3);
        return root.transform;
    }

    /// <summary>
    /// The body prefab. Its 2 by 4 collider lets a click anywhere on the body reach ClickDetect,
    /// whose action IdentifierPhase sets. Faces hang on facePivot, 1.2 units up.
    /// </summary>
    static Transform BuildBody()
    {
        GameObject root = Make("Body", null);
        root.AddComponent<Animator>();
        Body body = root.AddComponent<Body>();
        body.bodySprites = Sprites("body", 3);
        body.body = Part(root, "body");
        body.facePivot = Make("face pivot", root.transform, 0, 1.2f).transform;
        body.bodyColors = new[] { new Color(0.2f, 0.3f, 0.6f), new Color(0.5f, 0.1f, 0.1f), new Color(0.3f, 0.3f, 0.3f) };
        body.mAnimatorsType = new[] { "Idle", "Fidget", "LookAround" };
        body.highlightAnimator = Make("highlight", root.transform).AddComponent<Animator>();
        root.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        root.AddComponent<ClickDetect>();
        return root.transform;
    }

    // A new object under parent at (x, y). A root starts inactive and is switched on by Activate, once
    // its fields are set, unless active is false.
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A root starts inactive, so components added to it are not woken until Activate. A child
        // keeps its own active flag but is only active in the hierarchy once its root is.
        if (parent == null)
        {
            go.SetActive(false);
            if (active) sRoots.Add(go);
        }
        // With worldPositionStays false, the position set next is local to the parent; for a root
        // it is the world position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static void Activate()
    {
        // Every root built since the last Activate is switched on together, after all the wiring.
        sRoots.ForEach(root => root.SetActive(true));
        sRoots.Clear();
    }

    // Both cameras stand at z = -10 and look along +z at the plane z = 0.
    static Camera Camera(Transform parent, bool orthographic)
    {
        GameObject go = Make("Camera", parent);
        go.transform.localPosition = new Vector3(0, 0, -10);
        Camera camera = go.AddComponent<Camera>();
        // The menu, drawing and line-up cameras are orthographic; only the perspective view's
        // camera is not.
        camera.orthographic = orthographic;
        return camera;
    }

    static void Button(Transform parent, string label, float x, float y, float width, float height, UnityAction onClick)
    {
        GameObject go = Make(label, parent, x, y);
        go.layer = LayerMask.NameToLayer("Button");
        ButtonGeneral button = go.AddComponent<ButtonGeneral>();
        // No BoxCollider2D is added here. This reads the one present once ButtonGeneral is on the
        // object and sizes it to the button's width and height in units.
        go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        button.mScaleDown = true;
        button.mDecreaseIntensity = true;
        // A fresh event holding just this button's one listener.
        button.mOnClick = new UnityEvent();
        button.mOnClick.AddListener(onClick);
        Make("Label", go.transform).AddComponent<Text>().text = label;
    }

    static Transform[] Pivots(Transform parent, float y)
    {
        var pivots = new Transform[4];
        // The pivots are 3 units apart at x = -4.5, -1.5, 1.5 and 4.5, centred on x = 0.
        for (int i = 0; i < pivots.Length; i++) pivots[i] = Make("Pivot " + i, parent, -4.5f + 3 * i, y).transform;
        return pivots;
    }

    static SpriteRenderer Part(GameObject parent, string name)
    {
        return Make(name, parent.transform).AddComponent<SpriteRenderer>();
    }

    static Eye Eye(GameObject parent, string side)
    {
        // The eye's child is named "eye left" or "eye right". It holds the open, closed and
        // eyebrow renderers, so moving the pivot moves all three.
        Transform pivot = Make("eye " + side, parent.transform).transform;
        return new Eye { eyePivot = pivot, eyeOpen = Part(pivot.gameObject, "open"), eyeClose = Part(pivot.gameObject, "closed"), eyebrow = Part(pivot.gameObject, "eyebrow") };
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        // The sprites carry only a name. For example, Sprites("hair", 12) gives "hair 0" to "hair
        // 11".
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + " " + i };
        return sprites;
    }
}
