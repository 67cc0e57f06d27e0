// The start's scene: what a Unity scene file would hold, built in code with blank placeholders for
// art and sound, and the engine's part: it runs the frames, delivers a player's typed commands as a
// phone would and shows what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the objects that Create wires together and drives them: Build makes and settles the scene,
/// Run turns one typed command into touches, keys, clicks or frames, and Show reads the live
/// objects back as text. Nothing here is drawn, so Show reports only what the engine's component
/// list and MainScript's static grids hold.
/// </summary>
public class Scene
{
    /// <summary>
    /// Frames run after building and after every command so that the game's own animations and
    /// timers can finish. With the engine's fixed Time.deltaTime of 1/60 s, 120 frames stand for
    /// two seconds.
    /// </summary>
    const int SettleFrames = 120;
    /// <summary>
    /// Each object made by Window, in creation order, so that Show can list the ones that are
    /// shown.
    /// </summary>
    List<GameObject> windows = new List<GameObject>();
    /// <summary>
    /// Kept so Show can tell when a level is in play, which is when the box is shown and the front
    /// page is not.
    /// </summary>
    GameObject box, frontPage;

    /// <summary>
    /// Create finishes all wiring before any frame runs, so no script's Start or Update sees an
    /// unset field that Create would set.
    /// </summary>
    public static Scene Build()
    {
        var scene = new Scene();
        scene.Create();
        Engine.RunFrame();
        scene.RunFrames(SettleFrames);
        return scene;
    }

    /// <summary>
    /// The parent is set while the new object still sits at the origin. A false active hides the
    /// object and, through activeInHierarchy, everything under it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes an object that holds just the one component and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The Image on the button's own object is required, because Show reads its sprite without a
    /// null check. Listeners are added in the order given.
    /// </summary>
    static Button AddButton(string name, GameObject parent, params Action[] calls)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        foreach (var call in calls)
            button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// A window is a root object, hidden unless asked otherwise; script hands back its one
    /// component so the caller can wire it.
    /// </summary>
    GameObject Window<T>(string name, out T script, bool active = false) where T : Component
    {
        var window = Obj(name, null, active);
        script = window.AddComponent<T>();
        windows.Add(window);
        return window;
    }

    /// <summary>
    /// Builds the hidden prefabs first, then the windows, then gives MainScript its references.
    /// Inactive objects are never started by Engine.RunFrame, and Engine.Copy keeps the source's
    /// active flag, so copies stay hidden until a script shows them.
    /// </summary>
    void Create()
    {
        var mainObject = Obj("Main");
        var main = mainObject.AddComponent<MainScript>();
        var sounds = Obj("Sounds");
        // Every sound is made as a child of Sounds.
        AudioSource Sound(string name) => Add<AudioSource>(name, sounds);
        var optionSound = Sound("OptionSound");
        // Camera.main finds the first shown Camera, so this one object is the camera used for taps
        // and for WorldToScreenPoint.
        Add<Camera>("Main Camera");

        // Prefabs: hidden objects that the scripts copy.
        var arrow = Obj("Arrow", null, false);
        var stretchCube = Obj("StretchCube", null, false);
        stretchCube.AddComponent<cubeBehaviour>();
        stretchCube.AddComponent<StretchCube>();
        stretchCube.AddComponent<MeshFilter>().mesh = new Mesh();
        stretchCube.AddComponent<MeshRenderer>();
        var baseCube = Obj("Cube", null, false);
        // Cubes sit two units apart (their index times two), so a size of 2 fills the whole cell.
        // Of the prefabs made here only this one has a collider, so Physics.Raycast can hit only
        // its copies.
        baseCube.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        var baseBehaviour = baseCube.AddComponent<cubeBehaviour>();
        // These point outside the prefab's own tree, so Engine.Copy leaves them unchanged and
        // every copied base cube still instantiates the hidden StretchCube and Arrow prefabs.
        baseBehaviour.stretchCube = stretchCube.transform;
        baseBehaviour.arrow = arrow.transform;
        var shadowCube = Obj("ShadowCube", null, false);
        shadowCube.AddComponent<cubeBehaviour>();
        var combiner = Obj("Combiner", null, false);
        combiner.AddComponent<MeshFilter>();
        combiner.AddComponent<MeshRenderer>();
        // The sound is on the same object, so a copy of the combiner gets its own AudioSource in
        // this field rather than the prefab's.
        combiner.AddComponent<CombineScript>().extendSound = combiner.AddComponent<AudioSource>();
        box = Obj("Box", null, false);

        // Game display, with the turn bar and the skip buttons.
        var gameDisplay = Window("GameDisplay", out UIScript ui);
        gameDisplay.AddComponent<Canvas>();
        var skip = gameDisplay.AddComponent<SkipScript>();
        ui.TurnBar = Add<Image>("TurnBar", gameDisplay);
        ui.onePost = Add<Image>("OnePost", gameDisplay);
        ui.twoPost = Add<Image>("TwoPost", gameDisplay);
        ui.threePost = Add<Image>("ThreePost", gameDisplay);
        ui.deadPost = Add<Image>("DeadPost", gameDisplay);
        // The divider starts hidden.
        ui.divider = Add<Image>("Divider", gameDisplay, false);
        ui.Tdisp = gameDisplay.GetComponent<Canvas>();
        ui.Ltext = Add<Text>("LevelText", gameDisplay);
        AddButton("Skip", gameDisplay, main.Skip);
        AddButton("MoreSkips", gameDisplay, skip.OnClick);
        skip.skipText = Add<Text>("SkipCount", gameDisplay);
        skip.optionSound = optionSound;
        // Wraps a call that starts a level; the listeners are added as ui.clearDividers, the call,
        // then ui.setDividers. Used for the level tile, Next and TryAgain.
        Action[] Starting(Action call) => new Action[] { ui.clearDividers, call, ui.setDividers };

        var undoDisplay = Window("UndoDisplay", out UndoScript undo);
        undoDisplay.AddComponent<Canvas>();
        AddButton("Undo", undoDisplay, main.Undo);
        AddButton("MoreUndos", undoDisplay, undo.OnClick);
        undo.undoText = Add<Text>("UndoCount", undoDisplay);
        undo.optionSound = optionSound;

        // Front page, with its hidden level-tile template.
        frontPage = Window("FrontPage", out Frontpage front, true);
        var canvas = frontPage.AddComponent<Canvas>();
        // The tile is a hidden template that front.LevelTile receives below.
        var tile = AddButton("LevelTile", frontPage);
        tile.gameObject.SetActive(false);
        var tileScript = tile.gameObject.AddComponent<ButtonScript>();
        // When the tile is copied, Engine.Copy rebinds listeners whose target lies inside the
        // tile, so each copy calls its own ButtonScript.OnClick. The ui calls target an object
        // outside the tile and stay bound to the one UIScript.
        foreach (var call in Starting(tileScript.OnClick))
            tile.onClick.AddListener(call);
        tileScript.oneStar = Add<Image>("OneStar", tile.gameObject);
        tileScript.twoStars = Add<Image>("TwoStars", tile.gameObject);
        tileScript.threeStars = Add<Image>("ThreeStars", tile.gameObject);
        tileScript.noStars = Add<Image>("NoStars", tile.gameObject);
        tileScript.Locked = Add<Image>("Locked", tile.gameObject);
        tileScript.LevelText = Add<Text>("Label", tile.gameObject);
        // These references leave the tile's tree, so every copied tile shares the same main
        // object, canvases and sound.
        tileScript.MainObject = mainObject;
        tileScript.C = canvas;
        tileScript.gameDisp = gameDisplay.GetComponent<Canvas>();
        tileScript.UndoDisp = undoDisplay.GetComponent<Canvas>();
        tileScript.LSSound = optionSound;
        front.LevelTile = tile;
        front.C = canvas;
        front.MainObject = mainObject;
        front.OptionSound = optionSound;
        front.StarTally = Add<Text>("StarTally", frontPage);
        // The cast holds because the engine gives every GameObject a RectTransform.
        front.IconTransform = (RectTransform)Obj("Icon", frontPage).transform;
        // Show prints a button's sprite name, so these names tell which sound and music icons the
        // buttons show.
        front.soundSp = new Sprite { name = "Sound" };
        front.noSoundSp = new Sprite { name = "NoSound" };
        front.musicSp = new Sprite { name = "Music" };
        front.noMusicSp = new Sprite { name = "NoMusic" };
        AddButton("Left", frontPage, front.OnLeft);
        AddButton("Right", frontPage, front.OnRight);
        front.SoundButton = AddButton("Sound", frontPage, front.ToggleSound);
        front.MusicButton = AddButton("Music", frontPage, front.ToggleMusic);

        var achievements = Add<AchievementsHandler>("AchievementsHandler");
        achievements.MainObject = mainObject;
        achievements.OptionSound = optionSound;
        var ads = Add<UnityAdHandler>("UnityAdHandler");
        var store = Add<IAPmanager>("IAPmanager");

        var tutorialDisplay = Window("Tutorial", out TutorialBehaviour tutorial);
        tutorial.GO = mainObject;
        tutorial.TutorialText = Add<Text>("TutorialText", tutorialDisplay);
        tutorial.ScrollArrow = Add<Image>("ScrollArrow", tutorialDisplay, false);
        tutorial.RightArrow = AddButton("Next", tutorialDisplay, tutorial.OnRightClick);

        // The present, with the gift window on it, and one blank gift a level.
        main.present = Obj("Present", null, false).transform;
        var giftWindow = Add<GiftWindowBehaviour>("GiftWindow", main.present.gameObject);
        giftWindow.giftText = Add<Text>("GiftWindowText", giftWindow.gameObject);
        giftWindow.giftShadowText = Add<Text>("GiftWindowShadowText", giftWindow.gameObject);
        giftWindow.giftNames = GiftNames;
        // Fifty hidden gifts named Gift1 to Gift50, matching the fifty entries of GiftNames.
        main.gifts = Enumerable.Range(1, 50).Select(n => Obj("Gift" + n, null, false)).ToArray();

        var winWindow = Window("WinWindow", out WinWindowScript win);
        win.MainObject = mainObject;
        win.optionsSound = optionSound;
        win.gameDisp = gameDisplay.GetComponent<Canvas>();
        win.homePage = canvas;
        win.UndoDisp = undoDisplay.GetComponent<Canvas>();
        win.WinTransform = Obj("WinPanel", winWindow).transform;
        win.C = winWindow.AddComponent<Canvas>();
        win.giftText = Add<Text>("GiftText", winWindow);
        win.giftShadowText = Add<Text>("GiftShadowText", winWindow, false);
        win.giftNames = GiftNames;
        // The stars sit on the win window; Show lists every shown RawImage on its images line.
        main.star1 = Add<RawImage>("Star1", winWindow);
        main.star2 = Add<RawImage>("Star2", winWindow);
        main.star3 = Add<RawImage>("Star3", winWindow);
        // Next and TryAgain start a level, so they get the divider wrapping; Quit does not.
        AddButton("Next", winWindow, Starting(win.NextClick));
        AddButton("TryAgain", winWindow, Starting(win.TryAgainClick));
        AddButton("Quit", winWindow, win.QuitClick);

        var loseWindow = Window("LoseWindow", out LoseWindowScript lose);
        lose.MainObject = mainObject;
        lose.optionSound = optionSound;
        lose.gameDisp = gameDisplay.GetComponent<Canvas>();
        lose.homePage = canvas;
        lose.undoDisp = undoDisplay.GetComponent<Canvas>();
        lose.LoseTransform = Obj("LosePanel", loseWindow).transform;
        AddButton("TryAgain", loseWindow, Starting(lose.TryAgainClick));
        AddButton("Quit", loseWindow, lose.QuitClick);

        // Window accepts any component; here the credits window's one component is its Text.
        var credits = Window("Credits", out Text creditsText);
        creditsText.text = "Credits";

        var rateWindow = Window("RateWindow", out RateWindowScript rate);
        rate.OptionSound = optionSound;
        AddButton("Yes", rateWindow, rate.YesClick);
        AddButton("Maybe", rateWindow, rate.MaybeClick);
        AddButton("No", rateWindow, rate.NoClick);

        var moreUndos = Window("MoreUndos", out GetUndosScript getUndos);
        // Both ad prompts and MainScript share the same ad handler object.
        getUndos.UAH = ads.gameObject;
        getUndos.optionSound = optionSound;
        AddButton("Yes", moreUndos, getUndos.YesClick);
        AddButton("No", moreUndos, getUndos.NoClick);
        // The undo counter opens this window, just as the skip counter opens MoreSkips below.
        undo.GetUndos = moreUndos;

        var moreSkips = Window("MoreSkips", out GetSkipsScript getSkips);
        getSkips.UAH = ads.gameObject;
        getSkips.optionSound = optionSound;
        AddButton("Yes", moreSkips, getSkips.YesClick);
        AddButton("No", moreSkips, getSkips.NoClick);
        skip.GetSkips = moreSkips;

        var noAdsWindow = Window("NoAdsWindow", out NoAdsWindowScript noAds);
        noAds.Storehandler = store.gameObject;
        noAds.optionSound = optionSound;
        AddButton("Yes", noAdsWindow, noAds.YesClick);
        AddButton("No", noAdsWindow, noAds.NoClick);

        var info = Add<InfoScript>("Info");
        info.HomePage = frontPage;
        info.CreditsPage = credits;
        info.OptionSound = optionSound;
        // Run's click command and Show go by object name for these buttons, so "click Info"
        // presses this one.
        AddButton("Info", frontPage, info.onClick);
        AddButton("Achievements", frontPage, achievements.ShowAcheivements);
        AddButton("Leaderboard", frontPage, achievements.OpenLeaderboard);
        AddButton("SignIn", frontPage, achievements.OnLogin);
        AddButton("NoAds", frontPage, noAds.openClick);
        AddButton("Rate", frontPage, rate.openClick);

        main.bevelCube = baseCube.transform;
        main.shadowCube = shadowCube.transform;
        main.box = box.transform;
        main.combiner = combiner.transform;
        // Camera.main searches only shown cameras; the camera made above is active, so this call
        // finds it.
        main.mainCamera = Camera.main;
        main.FP = canvas;
        main.turnBoxSound = Sound("TurnBoxSound");
        main.winSound = Sound("WinSound");
        main.LoseSound = Sound("LoseSound");
        main.undoSound = Sound("UndoSound");
        main.MainTrack = Sound("MainTrack");
        main.StarTally = front.StarTally;
        main.DLight = Obj("Directional Light").transform;
        main.AchHandler = achievements.gameObject;
        main.RateWindow = rateWindow;
        main.plane = Obj("Plane", null, false);
        main.WinWindow = winWindow;
        main.LoseWindow = loseWindow;
        main.GameDisplay = gameDisplay;
        main.UndoDisplay = undoDisplay;
        main.TutorialDisplay = tutorialDisplay;
        main.CreditsWindow = credits;
        main.UAH = ads.gameObject;
    }

    /// <summary>
    /// One name per gift, in level order, shared by the gift window and the win window.
    /// </summary>
    static readonly string[] GiftNames =
    {
        "Teddy Bear", "Apple", "Kite", "Umbrella", "Yo-Yo", "Owl", "Robot", "Easel", "Drum", "Ice Cream",
        "Balloon", "Anchor", "Puzzle", "Orange", "Rocket", "Igloo", "Top Hat", "Egg", "Violin", "Unicorn",
        "Train", "Acorn", "Globe", "Octopus", "Lantern", "Elephant", "Guitar", "Island", "Crown", "Armchair",
        "Bicycle", "Otter", "Trumpet", "Eagle", "Castle", "Ukulele", "Sailboat", "Astronaut", "Piano", "Iceberg",
        "Dragon", "Envelope", "Compass", "Oak Tree", "Teapot", "Avocado", "Windmill", "Ink Pot", "Lighthouse", "Trophy"
    };

    /// <summary>
    /// Stops early once the game calls Application.Quit, the same flag that ends the input loop.
    /// </summary>
    public void RunFrames(int frames)
    {
        for (int i = 0; i < frames && !Application.quit; i++)
            Engine.RunFrame();
    }

    /// <summary>
    /// A tap or swipe takes two frames: Began at from, then Ended at to. Each phase is set both as
    /// a touch and as the mouse position, and Input.EndFrame clears the touches after every frame,
    /// so each phase lasts exactly one frame.
    /// </summary>
    void Touch(Vector2 from, Vector2 to)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = from } };
        Input.mousePosition = from;
        Engine.RunFrame();
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = to } };
        Input.mousePosition = to;
        Engine.RunFrame();
    }

    /// <summary>
    /// Same order as cubeBehaviour's sides: index i names side i, and Normals[i] is that side's
    /// outward unit vector.
    /// </summary>
    static readonly string[] Sides = { "+x", "-x", "+y", "-y", "+z", "-z" };
    static readonly Vector3[] Normals = { Vector3.right, Vector3.right * -1, Vector3.up, Vector3.up * -1, Vector3.forward, Vector3.forward * -1 };

    /// <summary>
    /// Carries out one command, runs frames until the game settles and returns what a player sees.
    /// </summary>
    public string Run(string command)
    {
        // An empty or blank line leaves no words, so FirstOrDefault gives null and the help text
        // is returned.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // On the 1080×1920 screen, middle is (540, 960) and reach is 576 pixels.
        float reach = Screen.height * 0.3f;
        switch (words.FirstOrDefault())
        {
            case "click":
                // Only shown buttons are found, matched by Label. With several matches, the first
                // in the engine's component order wins.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => Label(b) == words[1]);
                if (button == null)
                    return "no shown button " + words[1] + "\n";
                // The click is delivered without a frame; the settling frames below let it take
                // effect.
                button.onClick.Invoke();
                break;
            // Two numbers are a screen pixel; four words name a cube and a side and fall through
            // to the next case.
            case "tap" when words.Length == 3:
                var pixel = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                Touch(pixel, pixel);
                break;
            case "tap":
                // Cell (x, y, z) has its centre at twice its index and a half-width of 1, so
                // adding the side's normal gives the centre of that face. Example: tap 1 0 2 -z
                // gives (2, 0, 4) + (0, 0, -1) = (2, 0, 3), which the camera turns into the pixel
                // to touch.
                var face = new Vector3(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])) * 2
                    + Normals[Array.IndexOf(Sides, words[4])];
                var point = Camera.main.WorldToScreenPoint(face);
                Touch(point, point);
                break;
            case "swipe":
                // Any word other than left, right or up swipes down. Example: swipe left runs from
                // (540, 960) to (-36, 960).
                var direction = words[1] switch
                {
                    "left" => new Vector2(-reach, 0), "right" => new Vector2(reach, 0),
                    "up" => new Vector2(0, reach), _ => new Vector2(0, -reach)
                };
                Touch(middle, new Vector2(middle.x + direction.x, middle.y + direction.y));
                break;
            case "key":
                // The key is seen for one frame only, because Input.EndFrame clears it.
                Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.RunFrame();
                break;
            case "wait":
                // The settling frames still follow, so wait 10 runs 130 frames in all.
                RunFrames(int.Parse(words[1]));
                break;
            default:
                // An unknown command runs no frame and shows nothing.
                return "commands: click NAME, tap X Y, tap X Y Z SIDE, swipe left|right|up|down, key NAME, wait N\n";
        }
        RunFrames(SettleFrames);
        return Show();
    }

    /// <summary>
    /// Level tiles are copies of one template and share its object name, so they are told apart by
    /// their label text. Other buttons go by object name, which can repeat across windows, as Yes
    /// and No do.
    /// </summary>
    static string Label(Button button) =>
        button.GetComponent<ButtonScript>() is ButtonScript tile ? tile.LevelText.text : button.name;

    /// <summary>
    /// The shown windows, texts and buttons, the music, and while a level shows its turns and box.
    /// </summary>
    public string Show()
    {
        var screen = new StringBuilder();
        // Lists the shown windows in the order Create made them.
        screen.AppendLine("windows: " + string.Join(", ", windows.Where(w => w.activeInHierarchy).Select(w => w.name)));
        // Text inside a button is left out, since that button's own line shows it through Label.
        // Line breaks are dropped and each pair of spaces becomes one in a single pass, so four
        // spaces end up as two.
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.transform.parent?.GetComponent<Button>() == null))
            screen.AppendLine("text " + text.name + ": " + text.text.Replace("\n", "").Replace("  ", " "));
        // Level tiles sort by index. Other buttons get -1 and come first, in engine order, because
        // OrderBy keeps ties in place.
        foreach (var button in Object.FindObjectsOfType<Button>().OrderBy(b => b.GetComponent<ButtonScript>()?.index ?? -1))
        {
            // Lists the images on shown children, then the button's own sprite name when it has
            // one. For a level tile this tells which star and lock images are shown.
            var images = button.GetComponentsInChildren<Image>().Where(i => i.gameObject != button.gameObject).Select(i => i.name)
                .Append(button.GetComponent<Image>().sprite?.name).Where(n => n != null);
            screen.AppendLine("button " + Label(button) + (images.Any() ? " [" + string.Join(", ", images) + "]" : ""));
        }
        // Only shown RawImages are listed, and Create makes only the win window's stars.
        var stars = Object.FindObjectsOfType<RawImage>().Select(i => i.name);
        if (stars.Any())
            screen.AppendLine("images: " + string.Join(", ", stars));
        // Reads the first shown MainScript; Create makes only the one on Main.
        screen.AppendLine("music: " + (Object.FindObjectsOfType<MainScript>()[0].MainTrack.isPlaying ? "playing" : "off"));
        if (box.activeInHierarchy && !frontPage.activeInHierarchy)
        {
            screen.AppendLine($"turns: {MainScript.Turns}/{MainScript.maxTurns} (three stars: {MainScript.threeStarTurns})");
            // Rows print from the top layer down. Each row holds L slices by z, separated by
            // spaces, and each slice has L characters by x. Example with L = 3: "y=0: B.. ...
            // ...".
            for (int y = MainScript.L - 1; y >= 0; y--)
            {
                screen.Append("y=" + y + ":");
                for (int z = 0; z < MainScript.L; z++)
                {
                    screen.Append(' ');
                    for (int x = 0; x < MainScript.L; x++)
                        screen.Append(Slot(x, y, z));
                }
                screen.AppendLine();
            }
            // The grid is scanned to 10 on each axis, past L, so any filled slot beyond the
            // current box's size is reported.
            for (int x = 0; x < 10; x++)
                for (int y = 0; y < 10; y++)
                    for (int z = 0; z < 10; z++)
                        if (MainScript.positions[x, y, z] == 1 && Math.Max(x, Math.Max(y, z)) >= MainScript.L)
                            screen.AppendLine($"outside the box: [{x},{y},{z}]");
        }
        return screen.ToString();
    }

    // B a base cube, S a shadow cube, # a placed cube, . an empty slot.
    static char Slot(int x, int y, int z)
    {
        var cube = MainScript.cubes[x, y, z];
        if (cube == null)
            return MainScript.positions[x, y, z] == 1 ? '?' : '.';
        // Stretch copies carry StretchCube. A cube with neither the base flag nor that script is a
        // shadow cube.
        return cube.GetComponent<cubeBehaviour>().baseCube ? 'B' : cube.GetComponent<StretchCube>() != null ? '#' : 'S';
    }
}
