// The example host: does Unity's part for the game's scripts. It builds the gameplay scene in
// code on the engine stand-in, loads it, and plays it from typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host stands in for Unity's editor and player loop. It builds the scene's objects in code, hands
/// their roots to Engine, and turns typed commands into button taps, touches, trigger hits and
/// 60-per-second frames.
/// </summary>
public class Host
{
    /// <summary>
    /// colourNames and palette are parallel arrays: entry i of one names entry i of the other.
    /// ColourName and the colour buttons built in Build both depend on that order.
    /// </summary>
    static readonly string[] colourNames = { "Red", "Green", "Blue", "Yellow" };
    static readonly Color[] palette = { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 0f) };
    /// <summary>
    /// Given to GameController as AfterHitColor. ColourName reports this grey as "hit", so Show can
    /// mark scored segments.
    /// </summary>
    static readonly Color afterHitColor = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// The number of wheel prefabs registered under "prefabs/Rotater/0" to "prefabs/Rotater/2". The
    /// same number is passed as game.totalPrefabNo.
    /// </summary>
    const int prefabCount = 3;

    // The scene's wiring of button taps, rebuilt with the scene
    readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Panels in creation order. Show prints the active ones in this order, which is the order the
    /// tests match.
    /// </summary>
    readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Labels keyed by name. This is not cleared on reload, because Label overwrites every key on
    /// each Build.
    /// </summary>
    readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();
    /// <summary>
    /// Public so the tests can walk the scene directly.
    /// </summary>
    public GameObject player, levels, bulletParent, environments, turrets, turretItems, roadItems;
    /// <summary>
    /// In colourNames order. Show lists the buttons whose Image is enabled as the current colour.
    /// </summary>
    List<GameObject> colourButtons;
    Image fillBar, vibrationImage;
    Renderer tube;
    public bool quit;

    public Host()
    {
        // Set before the first Load, so Awake and Start already see Android.
        Application.platform = RuntimePlatform.Android;
        // The flag ends Main's read loop and Do's frame loop.
        Application.quitting += () => quit = true;
        // The kit's loading scene opens the gameplay scene again
        SceneManager.loader = sceneName => Load();
        Load();
    }

    public static void Main()
    {
        Host host = new Host();
        string line;
        // Runs until a command makes the app quit or the input ends (ReadLine gives null).
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
    }

    void Load()
    {
        // Unloading first sends OnDisable to the old scene and drops its pending Invokes, so
        // nothing from the old objects runs after the rebuild.
        Engine.Unload();
        buttons.Clear();
        panels.Clear();
        Engine.Load(Build());
        // One frame runs Start and a first Update on every behaviour, so the scene has settled
        // before the first command.
        Engine.Frame(1f / 60f);
    }

    // One command, then its frames
    public void Do(string line)
    {
        // Splits into at most two parts: the command word, and the rest as its argument, which may
        // hold spaces. An empty line gives no words; FirstOrDefault then returns null, and that
        // still costs one frame.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        // Every command, including unknown or failing ones, advances at least one frame.
        int frames = 1;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "press": Press(argument); break;
                case "hold": Touch("OnMouseDown"); break;
                case "release": Touch("OnMouseUp"); break;
                case "hit": Hit(int.Parse(argument)); break;
                // Seconds become frames at 60 per second, rounded. For example, "wait 0.25" gives
                // 15 frames, "wait 0.1" gives 6 and "wait 0" gives none. The invariant culture
                // makes "0.25" parse the same under any locale.
                case "wait": frames = (int)Math.Round(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture) * 60f); break;
                // Escape counts as held for exactly the next frame, because held keys are cleared
                // after each frame.
                case "back": Input.held.Add(KeyCode.Escape); break;
                case "show": Show(); break;
                case null: break;
                default: Console.WriteLine("unknown command: " + line.Trim()); break;
            }
        }
        catch (Exception e)
        {
            // Engine.Send calls through reflection, which wraps a script's exception. Printing the
            // inner message shows the script's own error. The frame loop below still runs.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Frame(1f / 60f);
            // Clearing after each frame means a key is seen on exactly one frame.
            Input.held.Clear();
        }
    }

    void Press(string name)
    {
        // Several buttons share a name (RestartGame, ClosePanel, Buy). Only one that is active in
        // the hierarchy can be pressed, and the first such match wins.
        GameObject button = buttons.Keys.FirstOrDefault(b => b.name == name && b.activeInHierarchy);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " to press");
            return;
        }
        // The button is selected before its handler runs, so a handler that reads
        // EventSystem.current's selection sees the button that was pressed.
        EventSystem.current.SetSelectedGameObject(button);
        buttons[button]();
    }

    void Touch(string message)
    {
        // Touch messages reach the Player only while it is active and its BoxCollider is enabled,
        // as a disabled collider would get no mouse events.
        if (player.activeInHierarchy && player.GetComponent<BoxCollider>().enabled)
        {
            player.SendMessage(message);
        }
        else
        {
            Console.WriteLine("the Player can't be touched now");
        }
    }

    /// <summary>
    /// Path: GameLevels, then its first child Level, then the first wheel the scripts placed under
    /// it, then that wheel's first child, Segments, as Build makes it. This needs at least one
    /// wheel under Level.
    /// </summary>
    Transform Segments() => levels.transform.GetChild(0).GetChild(0).GetChild(0);

    void Hit(int segment)
    {
        if (bulletParent.transform.childCount == 0)
        {
            Console.WriteLine("no bullet flying");
        }
        else if (segment < 0 || segment >= Segments().childCount)
        {
            Console.WriteLine("no segment " + segment);
        }
        else
        {
            // The oldest flying bullet is child 0 of BulletParent. Its Collider is sent as
            // OnTriggerEnter's argument to every component of the segment.
            Collider bullet = bulletParent.transform.GetChild(0).GetComponent<Collider>();
            Segments().GetChild(segment).gameObject.SendMessage("OnTriggerEnter", bullet);
        }
    }

    public static string ColourName(Color color)
    {
        // Colours are compared by their six-digit RGB hex, so alpha and tiny float differences
        // don't matter. For example, (0, 0, 1) gives "0000FF", which matches palette entry 2,
        // "Blue".
        string hex = ColorUtility.ToHtmlStringRGB(color);
        int index = Array.FindIndex(palette, c => ColorUtility.ToHtmlStringRGB(c) == hex);
        // Any colour that is neither in the palette nor the after-hit grey is reported as "white".
        return index >= 0 ? colourNames[index] : hex == ColorUtility.ToHtmlStringRGB(afterHitColor) ? "hit" : "white";
    }

    /// <summary>
    /// Names of the direct children that are themselves active, separated by spaces.
    /// </summary>
    static string Active(GameObject parent) => string.Join(" ", parent.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name));

    /// <summary>
    /// Each item is printed as "name text", where the text sits under child 1 (the Buy button) at
    /// its child 0. The active, shown item is put in brackets, as in "[Turret0 Used], Turret1 2".
    /// </summary>
    static string Items(GameObject items) => string.Join(", ", items.transform.Cast<Transform>().Select(t =>
        (t.gameObject.activeSelf ? "[" : "") + t.gameObject.name + " " + t.GetChild(1).GetChild(0).GetComponent<Text>().text + (t.gameObject.activeSelf ? "]" : "")));

    void Show()
    {
        Console.WriteLine("level " + texts["levelNo"].text + " (next " + texts["nextLevelNo"].text + "), score " + texts["score"].text
            + ", won " + texts["winScore"].text + ", coins " + texts["coins"].text + ", level bar " + fillBar.fillAmount);
        Console.WriteLine("colour " + string.Join(" ", colourButtons.Where(b => b.GetComponent<Image>().enabled).Select(b => b.name))
            + ", bullets flying " + bulletParent.transform.childCount + ", player z " + player.transform.position.z);
        Console.WriteLine("wheel: " + string.Join(", ", Segments().Cast<Transform>().Select((t, i) => i + " " + ColourName(t.GetComponent<Renderer>().material.color))));
        Console.WriteLine("panels: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        Console.WriteLine("buttons: " + string.Join(" ", buttons.Keys.Where(b => b.activeInHierarchy).Select(b => b.name)));
        Console.WriteLine("turret " + Active(turrets) + ", road " + tube.material.name + ", vibration " + vibrationImage.sprite.name
            + ", environment " + Active(environments));
        // The store line is printed only while a tab's items are visible; the turret tab wins if
        // both are.
        if (turretItems.activeInHierarchy || roadItems.activeInHierarchy)
        {
            Console.WriteLine("store coins " + texts["storeCoins"].text + ": " + Items(turretItems.activeInHierarchy ? turretItems : roadItems));
        }
    }

    // Scene building ===========================================================

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // Objects made here are not under any Engine root until Load, so SetActive sends no
        // messages while the scene is built.
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// set runs right after AddComponent. In this engine AddComponent sends no Awake, so the fields
    /// are in place before Awake runs at Load.
    /// </summary>
    static T Add<T>(GameObject obj, Action<T> set = null) where T : Component, new()
    {
        T component = obj.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    /// <summary>
    /// A tap calls onClick directly; no click event or pointer data is made.
    /// </summary>
    GameObject Button(string name, GameObject parent, Action onClick)
    {
        GameObject button = Make(name, parent);
        buttons[button] = onClick;
        return button;
    }

    /// <summary>
    /// Panels start inactive unless asked for otherwise, and are remembered for Show.
    /// </summary>
    GameObject Panel(string name, GameObject parent, bool active = false)
    {
        GameObject panel = Make(name, parent, active);
        panels.Add(panel);
        return panel;
    }

    Text Label(string key, GameObject parent)
    {
        return texts[key] = Add<Text>(Make(key, parent));
    }

    /// <summary>
    /// Each call makes a new Material, so objects never share one.
    /// </summary>
    static Material Paint(string name, Color color) => new Material { name = name, color = color };

    /// <summary>
    /// Returns the scene's roots in the order Load toggles them. The wheel prefabs are not roots:
    /// they are only registered with Resources, so they get no messages until a script instantiates
    /// them.
    /// </summary>
    GameObject[] Build()
    {
        GameObject manager = Make("GameManager");
        GameController game = Add<GameController>(manager);
        UIManager ui = Add<UIManager>(manager);
        purcahseController shop = Add<purcahseController>(manager);

        player = Make("Player");
        Add<playerController>(player, p => { p.gameController = manager; p.factor = 5f; p.fireSpeed = 0.1f; });
        Add<Animator>(player);
        Add<BoxCollider>(player);
        // The child order matters: Turrets is 0, Part1 to Part3 are 1 to 3, Muzzle is 4 and
        // BulletPool is 5. The tests read children 4 and 5 by index.
        turrets = Make("Turrets", player);
        for (int i = 1; i < 4; i++)
        {
            Make("Part" + i, player);
        }
        Add<ParticleSystem>(Make("Muzzle", player));
        GameObject pool = Make("BulletPool", player);
        Add<PoolPosFixer>(pool);
        // Ten pooled bullets, all inactive. Each gets its own white material.
        for (int i = 0; i < 10; i++)
        {
            GameObject bullet = Make("Bullet", pool, false);
            Add<BulletController>(bullet, b => { b.speed = 2000f; b.gameControllerScript = game; });
            Add<Rigidbody>(bullet);
            Add<Renderer>(bullet, r => r.material = Paint("Bullet", Color.white));
            Add<Collider>(bullet);
        }
        // A separate root. Hit and Show count and read its children as the bullets in flight.
        bulletParent = Make("BulletParent");

        levels = Make("GameLevels");
        Make("Level", levels);
        // Three environments, all inactive here.
        environments = Make("Envoirements");
        for (int i = 0; i < 3; i++)
        {
            Make("Environment" + i, environments, false);
        }
        tube = Add<Renderer>(Make("Tube"));

        for (int p = 0; p < prefabCount; p++)
        {
            GameObject wheel = Make("Rotater" + p);
            Add<rotaterController>(wheel, r => r.player = player);
            Add<Animator>(wheel);
            GameObject segments = Make("Segments", wheel);
            // Wheels 0 and 2 get 4 segments and wheel 1 gets 5 (4 + p % 2). A segment's colour is
            // palette[(i + p) % 4]. For example, wheel 1 runs Green, Blue, Yellow, Red, Green.
            for (int i = 0; i < 4 + p % 2; i++)
            {
                GameObject segment = Make("Segment" + i, segments);
                Add<hitObject>(segment);
                Add<Renderer>(segment, r => r.material = Paint("Segment", palette[(i + p) % palette.Length]));
                Add<Collider>(segment);
            }
            // The wheel is registered but not loaded: it stays outside the scene.
            Resources.Register("prefabs/Rotater/" + p, wheel);
        }

        GameObject canvas = Panel("UICanvas", null, true);
        // The lambda's i is the palette index, so each button's ColorValue matches its name.
        colourButtons = colourNames.Select((name, i) =>
        {
            GameObject button = Button(name, canvas, game.SetColorByButton);
            Add<ColorCode>(button, c => c.ColorValue = palette[i]);
            // The Image starts disabled. An enabled Image marks the highlighted colour in Show.
            Add<Image>(button, image => image.enabled = false);
            return button;
        }).ToList();
        Button("pauseGameBtn", canvas, ui.pauseGameBtn);
        GameObject menu = Panel("mainMenuPanel", canvas, true);
        Add<MainmenuAd>(menu);
        Button("StartGame", menu, ui.StartGame);
        Button("OpenShop", menu, ui.OpenShop);
        Sprite vibrationOn = new Sprite { name = "VibrationOn" };
        Sprite vibrationOff = new Sprite { name = "VibrationOff" };
        vibrationImage = Add<Image>(Button("VibrationOnOff", menu, ui.VibrationOnOff), image => image.sprite = vibrationOff);
        Button("OpenMoreGames", menu, ui.OpenMoreGames);
        Button("RateGame", menu, ui.RateGame);
        Button("LikeUs", menu, ui.LikeUs);
        Button("ShareGame", menu, ui.ShareGame);
        Button("PrivacyDialogue", menu, ui.PrivacyDialogue);
        Button("RemoveAds", menu, ui.RemoveAds);
        Button("RestorePurchases", menu, ui.RestorePurchases);
        GameObject gameOver = Panel("GameOverPanel", canvas);
        Button("ResumeBtn", gameOver, ui.ResumeBtn);
        GameObject watchVideo = Button("WatchVideo", gameOver, ui.WatchVideo);
        Button("RestartGame", gameOver, ui.RestartGame);
        GameObject win = Panel("WinPanel", canvas);
        // A second RestartGame button. Press reaches whichever of the two sits in the active
        // panel.
        Button("RestartGame", win, ui.RestartGame);
        GameObject exit = Panel("ExitPanel", canvas);
        Button("GameClose", exit, ui.GameClose);
        // Each ClosePanel button captures its own panel, so the handler knows which one to close.
        Button("ClosePanel", exit, () => ui.ClosePanel(exit));
        GameObject pause = Panel("PausePanel", canvas);
        Button("ClosePanel", pause, () => ui.ClosePanel(pause));

        // The store is a root that starts inactive.
        GameObject store = Panel("StoreCanvas", null);
        Button("CloseShop", store, ui.CloseShop);
        Button("openTrunnetShop", store, ui.openTrunnetShop);
        Button("openRoadShop", store, ui.openRoadShop);
        GameObject turrentShop = Make("turrentShop", store);
        Button("nextTurrentBtn", turrentShop, ui.nextTurrentBtn);
        Button("preTurrentBtn", turrentShop, ui.preTurrentBtn);
        // Prices 0, 2 and 500, with the type "Turrent" while the objects are named "Turret0" to
        // "Turret2".
        turretItems = Items("Turret", "Turrent", new[] { 0, 2, 500 }, turrentShop, shop);
        // The road tab starts hidden, so the turret tab is the one shown.
        GameObject roadShop = Make("roadShop", store, false);
        Button("nextRoadBtn", roadShop, ui.nextRoadBtn);
        Button("preRoadBtn", roadShop, ui.preRoadBtn);
        roadItems = Items("Road", "Road", new[] { 0, 2, 800 }, roadShop, shop);
        GameObject notEnough = Panel("NotEnoughCoinPanel", store);
        Button("ClosePanel", notEnough, () => ui.ClosePanel(notEnough));

        game.AfterHitColor = afterHitColor;
        game.bulletPool = pool;
        game.BulletParent = bulletParent;
        game.playerObj = player;
        game.totalPrefabNo = prefabCount;
        game.levelNoTxt = Label("levelNo", canvas);
        game.NextLevelNoTxt = Label("nextLevelNo", canvas);
        game.FirstColor = colourButtons[0];
        game.Envoirements = environments;
        game.LevelFillBar = fillBar = Add<Image>(Make("LevelFillBar", canvas), image => image.fillAmount = 0f);

        ui.mainMenuPanel = menu;
        ui.levelObj = ui.Levels = levels;
        ui.playerObj = player;
        ui.GameOverPanel = gameOver;
        ui.WinPanel = win;
        ui.ExitPanel = exit;
        ui.PausePanel = pause;
        ui.ScoreLabel = Label("score", canvas);
        ui.storeCoins = Label("storeCoins", store);
        ui.winSroceTexts = Label("winScore", win);
        ui.MainMenuScore = Label("coins", menu);
        ui.turrentShop = turrentShop;
        ui.roadShop = roadShop;
        ui.UICanvas = canvas;
        ui.StoreCanvas = store;
        ui.VibrationOnSprite = vibrationOn;
        ui.VibrationOffSprite = vibrationOff;
        ui.VibrationBtnImg = vibrationImage;
        ui.watchVideo = watchVideo;
        // ShareMessage is a non-public instance field, so it can only be set through reflection.
        typeof(UIManager).GetField("ShareMessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ui, "Hit each colour!");

        shop.canonStore = turretItems;
        shop.roadStore = roadItems;
        shop.UiManagerScript = ui;
        shop.gameCanonObject = turrets;
        shop.NotEnoughCoinPanel = notEnough;
        shop.TubeObj = tube;
        // Three road materials, Road0 to Road2, coloured Red, Green and Blue. There is one per
        // road item.
        shop.materialList = Enumerable.Range(0, 3).Select(i => Paint("Road" + i, palette[i])).ToList();

        // Root order decides the order of Awake and OnEnable at Load. The inactive store is kept
        // as a root but is not toggled until it is turned on.
        return new GameObject[] { manager, player, bulletParent, levels, environments, tube.gameObject, canvas, store };
    }

    // A shop tab's items: each with its model (and a turret's model on the player), its buy button and text
    GameObject Items(string name, string type, int[] prices, GameObject tab, purcahseController shop)
    {
        GameObject items = Make(name + "Items", tab);
        for (int i = 0; i < prices.Length; i++)
        {
            // A copy of i per item, so each ItemInfo keeps its own id and price.
            int id = i;
            // Only item 0 starts active; the other items are shown by browsing.
            GameObject item = Make(name + i, items, i == 0);
            Add<ItemInfo>(item, info => { info.id = id; info.itemPrice = prices[id]; info.type = type; });
            // Model is made before Buy, so Buy is child 1, as Show's Items expects.
            Add<ShopItemRotator>(Make("Model", item), r => r.rotateSpeed = 1f);
            Add<Text>(Make("Text", Button("Buy", item, shop.PurcahseItem)));
            if (type == "Turrent")
            {
                // Turret items also get an inactive model under the player's Turrets with the same
                // name. Show's "turret" reports whichever of these is active.
                Make(name + i, turrets, false);
            }
        }
        return items;
    }
}
