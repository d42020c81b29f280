// Lays the game's scene out in code, as the Unity scene would hold it: every object, component and
// inspector value, with blank art. The start program and the tests both start the game through it.
using System.Linq;
using Stores;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the game in code, with Make placing each under its parent, and sets the
/// components' fields to point at one another. Only then does it call Engine.Load, so every Awake
/// sees a fully wired scene; the first Engine.Frame afterwards runs Start. Engine.NewScene at the
/// top clears any earlier scene and reloads the preferences, so each new Scene starts from what the
/// preferences file holds. The static Tap, Drag and Wait set Input fields and call Engine.Frame,
/// which reads them on each frame.
/// </summary>
public class Scene
{
    // Platforms sit this far from the tube axis, so a coin 0.6 inside one lies where the ball rolls.
    const float PlatformRadius = 4.25f;

    /// <summary>
    /// Kept for callers: the start program reads the texts through events, the volume slider, the
    /// shop items and the shop camera after construction.
    /// </summary>
    public readonly GameEventsManager events;
    public readonly ScoreHandler scores;
    public readonly PlatformSpawner spawner;
    public readonly GameControls controls;
    public readonly LightManager lights;
    public readonly GameShop shop;
    public readonly ShopManager shopManager;
    public readonly Camera shopCamera;
    public readonly Slider volume;
    public readonly Leaderboard leaderboard;

    /// <summary>Lays the scene out and wakes it; the first frame starts it.</summary>
    public Scene()
    {
        // Must run before any Make: it empties the scene list, the pending destroys and the
        // remembered trigger overlaps, and reloads PlayerPrefs from the file.
        Engine.NewScene();
        events = Make("GameEventsManager").AddComponent<GameEventsManager>();
        scores = Make("ScoreHandler").AddComponent<ScoreHandler>();
        SoundsManager sounds = Make("SoundsManager").AddComponent<SoundsManager>();
        sounds.sounds = new[] { "start", "point", "menu", "death", "colour", "jump" }.Select(clip => new AudioClip { name = clip }).ToArray();
        sounds.audioSource = Enumerable.Range(0, 3).Select(i => sounds.gameObject.AddComponent<AudioSource>()).ToArray();

        var outline = new Material { name = "outline" };
        lights = Make("LightManager").AddComponent<LightManager>();
        lights.soundManager = sounds;
        lights.platformMaterial = outline;
        // Color32 values become Color through division by 255, so 128 becomes about 0.502.
        lights.ColorLists = new[] { new Color32(255, 255, 255, 255), new Color32(255, 128, 128, 255), new Color32(128, 255, 128, 255),
            new Color32(128, 128, 255, 255), new Color32(255, 255, 128, 255), new Color32(255, 128, 255, 255) };
        scores.lightManager = lights;

        // Quadrant q lies at 45 degrees times q round the axis, 0 below it. The platforms of
        // quadrants 3 to 6 are turned over, so that their up points away from the axis.
        Transform container = Make("Platforms").transform;
        spawner = Make("PlatformSpawner").AddComponent<PlatformSpawner>();
        spawner.gameEventsManager = events;
        spawner.AllPlatforms = new PlatformAI[12];
        for (int i = 0; i < spawner.AllPlatforms.Length; i++)
        {
            // Twelve platforms but eight quadrants: i % 8 puts platforms 8 to 11 on the spots of 0
            // to 3. For quadrant 1 the angle is 45 degrees and the position about (3.01, -3.01,
            // 0); quadrant 4 gives (0, 4.25, 0), straight above the axis.
            int quadrant = i % 8;
            float angle = 45 * quadrant * Mathf.Deg2Rad;
            GameObject platform = Make("Platform " + i, container, new Vector3(PlatformRadius * System.MathF.Sin(angle), -PlatformRadius * System.MathF.Cos(angle), 0));
            // Turned-over quadrants subtract 180: quadrant 4 gets 0 degrees and quadrant 5 gets
            // 45, the same as quadrant 1, while quadrant 2 keeps 90.
            platform.transform.eulerAngles = new Vector3(0, 0, quadrant > 2 && quadrant < 7 ? 45 * quadrant - 180 : 45 * quadrant);
            platform.transform.localScale = new Vector3(1.5f, 0.2f, 1);
            spawner.AllPlatforms[i] = platform.AddComponent<PlatformAI>();
            spawner.AllPlatforms[i].meshRenderer = platform.AddComponent<MeshRenderer>();
            // Every platform shares the one outline Material also handed to LightManager, so a
            // change made to it through either reference shows on all platforms.
            spawner.AllPlatforms[i].meshRenderer.sharedMaterial = outline;
        }

        // The player turns round the tube axis, tilted at first; the camera rides on it.
        GameObject player = Make("Player", null, new Vector3(0, 0, -1));
        player.transform.eulerAngles = new Vector3(10, 0, 0);
        controls = player.AddComponent<GameControls>();
        // A disabled behaviour gets neither Start nor Update from Engine.Frame, so the player
        // stays still until something enables it; the ball effect below likewise.
        controls.enabled = false;
        controls.movementSpeed = 2.5f;
        // Ball_DownPosition is read from the field's initial value, since no Awake has run yet.
        GameObject ball = Make("Ball", null, new Vector3(0, controls.Ball_DownPosition, -1));
        controls.rotatingBallEffect = ball.AddComponent<RotatingBallEffect>();
        controls.rotatingBallEffect.enabled = false;
        GameObject sphere = Make("Sphere", ball.transform);
        sphere.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "ball" };
        // Engine reports an overlap only when at least one collider of the pair is a trigger, and
        // the coin prefab and shop item leave isTrigger unset, so this flag is what lets the
        // sphere meet them; OnTriggerEnter goes to the behaviours of both objects, SpecialPoint
        // here among them.
        sphere.AddComponent<Collider>().isTrigger = true;
        SpecialPoint collector = sphere.AddComponent<SpecialPoint>();
        controls.platformSpawner = spawner;
        controls.gameEventsManager = events;
        controls.ball = ball.transform;
        controls.Sphere = sphere.transform;
        controls.soundManager = sounds;
        GameObject rig = Make("CameraRig", player.transform);
        CameraSwitchMenuView cameraSwitch = rig.AddComponent<CameraSwitchMenuView>();
        // The camera sits 2 up and 8 back inside the rig, a child of the player, so it follows the
        // player's turns.
        GameObject mainCamera = Make("Main Camera", rig.transform, new Vector3(0, 2, -8));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();

        Transform canvas = Make("Canvas").transform;
        // Label also adds a ColorFadeEffect, which later lines fetch with GetComponent for the
        // fade fields.
        Text score = Label("Score", canvas, "0");
        SpawnFromAboveEffect coinsPanel = Slide("CoinsPanel", canvas, false);
        SpawnFromAboveEffect shopMenu = Slide("ShopMenu", canvas, true);
        SpawnFromAboveEffect shopView = Slide("ShopView", canvas, true);
        shopView.SpawnPosition = 1;
        // The shop view starts 100 units to the right, and the shop camera's ViewPortMovement
        // takes this transform as its parent reference.
        shopView.transform.position = new Vector3(100, 0, 0);
        SpawnFromAboveEffect settingsView = Slide("SettingsView", canvas, true);
        volume = settingsView.gameObject.AddComponent<Slider>();
        volume.value = 1;
        settingsView.gameObject.AddComponent<VolumeSettings>().slider = volume;
        Text tapToPlay = Label("TapToPlay", canvas, "TAP TO PLAY");
        ConstantFadeEffect tapFade = tapToPlay.gameObject.AddComponent<ConstantFadeEffect>();
        tapFade.colorFadeEffect = tapToPlay.GetComponent<ColorFadeEffect>();
        GameObject menu = Make("Menu", canvas);
        FadeGroupEffect menuFade = menu.AddComponent<FadeGroupEffect>();
        Text gamesPlayed = Label("GamesPlayed", menu.transform, "GAMES PLAYED: ");
        Text best = Label("Best", menu.transform, "BEST: ");
        Text coins = Label("Coins", menu.transform, "0");
        GameObject retry = Make("RetryMenu", canvas);
        FadeGroupEffect retryFade = retry.AddComponent<FadeGroupEffect>();
        Text retryScore = Label("RetryScore", retry.transform, "0");
        Text retryBest = Label("RetryBest", retry.transform, "0");
        // Starts inactive, so its behaviours get no Update until it is activated.
        retry.SetActive(false);
        Text coinText = Label("CoinText", canvas, "+1");
        collector.specialPoint_FX = coinText.gameObject.AddComponent<SpecialPointTextEffect>();
        collector.specialPoint_FX.specialPoint_FadeFX = coinText.GetComponent<ColorFadeEffect>();
        collector.scoreHandler = scores;
        collector.soundManager = sounds;

        // The shop: one platform with its ball for sale, which GameShop copies once per texture.
        shopManager = Make("ShopManager").AddComponent<ShopManager>();
        shopManager.ballTextures = Enumerable.Range(0, 8).Select(i => new Texture { name = "ball " + i }).ToArray();
        // Eight textures and eight prices, listed in the same order; the first price is 0.
        shopManager.ballPrice = new[] { 0, 10, 20, 30, 40, 50, 75, 100 };
        GameObject shopBall = Make("ShopBall", canvas);
        shopBall.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "ball" };
        shopBall.SetActive(false);
        // The shop lies apart at (-20, 20, 0); its camera sits 1.25 right, 0.8 up and 4.8 in front
        // of that origin, and the item rests 0.6 above the shop platform, as a coin does above a
        // game platform.
        GameObject shopObject = Make("Shop", null, new Vector3(-20, 20, 0));
        shop = shopObject.AddComponent<GameShop>();
        GameObject shopPlatform = Make("ShopPlatform", shopObject.transform);
        GameObject item = Make("ShopItem", shopPlatform.transform, new Vector3(0, 0.6f, 0));
        ShopItem shopItem = item.AddComponent<ShopItem>();
        item.AddComponent<Collider>();
        shopItem.ballRenderer = item.AddComponent<MeshRenderer>();
        shopItem.ballRenderer.sharedMaterial = new Material { name = "ball" };
        shopItem.priceTextMesh = Make("Price", item.transform).AddComponent<TextMesh>();
        shopItem.lockerImage = Make("Lock", item.transform).AddComponent<SpriteRenderer>();
        shopItem.shopManager = shopManager;
        shopItem.scoreHandler = scores;
        shopItem.playerSphere = sphere;
        shopItem.menu_Sphere = shopBall;
        GameObject shopCameraObject = Make("ShopCamera", null, new Vector3(-18.75f, 20.8f, -4.8f));
        shopCamera = shopCameraObject.AddComponent<Camera>();
        Buy buy = shopCameraObject.AddComponent<Buy>();
        buy.thisCamera = shopCamera;
        shopCameraObject.AddComponent<ViewPortMovement>().parentReference = shopView.transform;
        shop.firstPlatform = shopPlatform;
        shop.buyScript = buy;
        shop.shopManager = shopManager;
        shop.scoreHandler = scores;
        shop.cameraView = shopCameraObject.transform;

        Make("AdController").AddComponent<AdController>().appID = "stand-in";
        Make("AppData").AddComponent<AppData>().appStoreID = "com.example.twist";
        leaderboard = Make("Leaderboard").AddComponent<Leaderboard>();
        Make("EventSystem").AddComponent<EventSystem>();

        GameObject coin = Make("SpecialPoint");
        coin.tag = "SpecialPoint";
        coin.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        coin.AddComponent<Collider>();
        // Resources.Add takes the prefab and its children out of the scene, so it neither updates
        // nor triggers; Resources.Load returns this same object.
        Resources.Add("SpecialPoint", coin);
        Resources.Add("SpecialScoreParticle", Make("SpecialScoreParticle").AddComponent<SelfDestroy>().gameObject);

        events.scoreHandler = scores;
        events.platformSpawner = spawner;
        events.lightManager = lights;
        events.soundManager = sounds;
        events.leaderboard = leaderboard;
        events.gameControls = controls;
        events.ballTransform = ball.transform;
        events.playerTransform = player.transform;
        events.sphereTransform = sphere.transform;
        events.platformsContainer = container;
        events.gameplay_Score = score;
        events.gameplay_Score_FadeFX = score.GetComponent<ColorFadeEffect>();
        events.specialPointScoreEffect = coinsPanel;
        events.cameraSwitchViewEffect = cameraSwitch;
        events.menu_TapToPlay_ConstantFadeFX = tapFade;
        events.menu_specialScorePoints = coins;
        events.menu_gamesPlayedPoints = gamesPlayed;
        events.menu_HighScorePoints = best;
        events.shop_menu_SpawnFX = shopMenu;
        events.shop_view_SpawnFX = shopView;
        events.gameShop = shop;
        events.shopBall = shopBall;
        events.retry_Menu = retry;
        events.retry_ScorePoints = retryScore;
        events.retry_HighScorePoints = retryBest;
        events.Settings_MenuSpawnFX = settingsView;
        events.main_Menu_FadeFX = menuFade;
        events.retry_Menu_FadeFX = retryFade;
        // Must stay last: Awake runs here for every object in the scene and reads the fields set
        // above; until now Engine.Awaken ignored every object because the scene was not loaded.
        Engine.Load();
    }

    /// <summary>
    /// The parent is set before the position, so localPosition is relative to it; with no parent
    /// the object is a root at that position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        label.gameObject.AddComponent<ColorFadeEffect>();
        return label;
    }

    static SpawnFromAboveEffect Slide(string name, Transform parent, bool hidden)
    {
        SpawnFromAboveEffect slide = Make(name, parent).AddComponent<SpawnFromAboveEffect>();
        slide.OutIn = hidden;
        return slide;
    }

    /// <summary>
    /// With the 1080 by 1920 screen this is (540, 960, 0).
    /// </summary>
    public static Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    /// <summary>A touch, which is also mouse button 0, pressed on one frame and released on the next.</summary>
    public static void Tap(Vector3 position)
    {
        Input.mousePosition = position;
        Input.pressed = true;
        Engine.Frame();
        Input.pressed = false;
        Engine.Frame();
    }

    /// <summary>Press at the centre, move dy pixels up over a few frames, release.</summary>
    public static void Drag(float dy)
    {
        Input.mousePosition = Centre;
        Input.pressed = true;
        for (int step = 0; step <= 6; step++)
        {
            Input.mousePosition = Centre + new Vector3(0, dy * step / 6, 0);
            Engine.Frame();
        }
        Input.pressed = false;
        Engine.Frame();
    }

    /// <summary>Runs frames of 1/60 s.</summary>
    public static void Wait(float seconds)
    {
        for (int frame = 0; frame < (int)System.MathF.Round(seconds * 60); frame++)
        {
            Engine.Frame();
        }
    }
}
