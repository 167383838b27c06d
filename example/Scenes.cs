/*
 * Builds every scene in code. Register pairs each scene name with a builder, and the engine runs
 * that builder when the scene loads. Builders create objects with Obj, attach scripts with Add,
 * which sets their fields by reflection before they wake, and wire buttons, toggles and sliders to
 * the scripts' methods. Menu builds the managers and eight UI pages. Level builds the same mirror
 * puzzle for all five levels, changing only what the finish does and which tutorial hints appear.
 * panels is shared with Host.LevelStatus and refilled by each level build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity's scene files would hold: the game's scripts on their objects, with their
/// serialized fields filled as Unity's scene loading does.
/// </summary>
public static class Scenes
{
    /// <summary>The level's menus and hints, whose visibility the status reports.</summary>
    public static readonly List<GameObject> panels = new List<GameObject>();

    /// <summary>"LevelSelect" is build index 0, the levels "1" to "5" follow.</summary>
    public static void Register()
    {
        // Registered first, so LevelSelect gets build index 0, which Host.Status relies on.
        Engine.AddScene("LevelSelect", Menu);
        for (int level = 1; level <= 5; level++) {
            // Each lambda captures its own copy; capturing the loop variable itself would give
            // every level the value 6, the value it has after the loop.
            int n = level;
            Engine.AddScene(n.ToString(), () => Level(n));
        }
    }

    #region Menu

    static void Menu()
    {
        // Scene loading wakes objects in creation order, so PlayerData wakes before the scripts
        // created after it.
        var data = Add<PlayerData>(Obj("PlayerData"));
        // The object is created here to keep its place in wake order; its GameManager component is
        // added later, once the Options component it needs exists.
        var manager = Obj("GameManager");
        // One key every 600 seconds, because TimeReward treats this field as seconds.
        Add<TimeReward>(Obj("TimeReward"), ("refillInterval", 600));
        var ads = Add<AdsManager>(Obj("AdsManager"));
        var audio = Obj("AudioManager");
        Add<AudioManager>(audio, ("mainMenu", Music(audio, "MainMenu", true)),
            ("gamePlayAmbient", new[] { Music(audio, "Ambient1", false), Music(audio, "Ambient2", false) }),
            ("timetofade", 1f));
        var fader = Fader();

        var canvas = Obj("Canvas");
        var ui = Add<UIManager>(canvas);
        string[] names = { "Main", "Options", "Levels", "Slots", "Store", "NoCoins", "KeyTimer", "Rating" };
        // Pages start inactive, and their order matches the index EnableCanvas takes: Open(2)
        // shows Levels and Open(4) shows Store.
        ui.states = names.Select(n => Obj(n, canvas, active: false).AddComponent<CanvasGroup>()).ToArray();
        GameObject[] page = ui.states.Select(s => s.gameObject).ToArray();
        UnityAction Open(int i) => () => ui.EnableCanvas(i);

        var feedback = Add<Feedback>(page[0]);
        Btn(page[0], "Play", Open(2));
        Btn(page[0], "Settings", Open(1));
        Btn(page[0], "Store", Open(4));
        Btn(page[0], "Feedback", feedback.FeedbackURL);
        Btn(page[0], "Quit", ui.ExitGame);

        var options = Add<Options>(page[1], ("music", new AudioMixer()), ("sfx", new AudioMixer()));
        // The Select overload with an index gives Low 0, Medium 1 and High 2, the levels passed to
        // ChangeQuality.
        options.qualityBTN = new[] { "Low", "Medium", "High" }.Select((n, i) => {
            var toggle = Obj(n, page[1]).AddComponent<Toggle>();
            var button = Add<ToggleButton>(toggle.gameObject, ("toggle", toggle), ("buttonEvent", new UnityEvent()));
            button.buttonEvent.AddListener(() => options.ChangeQuality(i));
            // A change of the toggle calls the ToggleButton's OnChange, whose buttonEvent is wired
            // to ChangeQuality with this toggle's index.
            toggle.onValueChanged.AddListener(on => button.OnChange());
            return toggle;
        }).ToArray();
        // The value set by the host's slider command goes straight to these listeners.
        Obj("Music", page[1]).AddComponent<Slider>().onValueChanged.AddListener(options.ChangeMusic);
        Obj("Sfx", page[1]).AddComponent<Slider>().onValueChanged.AddListener(options.ChangeSFX);
        Add<GameManager>(manager, ("options", options));
        Btn(page[1], "ResetData", data.DeleteData);
        Btn(page[1], "Back", Open(0));

        var levels = Add<LevelsUI>(page[2], ("sceneFader", fader),
            ("keysText", Txt(page[2], "Keys")), ("coinsText", Txt(page[2], "Coins")));
        // levelButtons holds Level1 to Level5 in order; each loads the scene named by its number,
        // which Register gave the names "1" to "5".
        levels.levelButtons = Enumerable.Range(1, 5)
            .Select(i => Btn(page[2], "Level" + i, () => levels.LoadLevel(i.ToString()))).ToArray();
        Btn(page[2], "KeysButton", levels.OnClickKeys);
        Btn(page[2], "Unlock", levels.UnlockNextLevel);
        Btn(page[2], "Back", Open(0));

        // The shop lives on the Store page, but the buy-slot buttons on the Slots page also use
        // it, so it must exist before them.
        var shop = Add<InGameShop>(page[4]);
        Btn(page[3], "BuySlot1", () => shop.buyKeySlot(1));
        Btn(page[3], "BuySlot2", () => shop.buyKeySlot(2));
        Btn(page[3], "Back", Open(2));

        shop.freeKey = Btn(page[4], "FreeKey", ads.ShowRewardedAdforKey);
        shop.freeCoin = Btn(page[4], "FreeCoin", ads.ShowRewardedAdforCoin);
        Btn(page[4], "FillKeys", shop.purchaseFillKeys);
        Btn(page[4], "BuyKey", () => shop.buyKeys(1));
        Btn(page[4], "Slots", Open(3));
        Btn(page[4], "Back", Open(0));

        Btn(page[5], "FreeCoin", ads.ShowRewardedAdforCoin);
        Btn(page[5], "Back", Open(4));

        Add<KeyTimer>(page[6], ("timeRemaining", Txt(page[6], "Timer")));
        Btn(page[6], "FreeKey", ads.ShowRewardedAdforKey);
        Btn(page[6], "Back", Open(2));

        var rate = Add<RateGame>(page[7], ("URL", "https://store.example/rate"));
        // Rating, or choosing never, also returns to the Levels page.
        Btn(page[7], "Rate", () => { rate.Rategame(); ui.EnableCanvas(2); });
        Btn(page[7], "Never", () => { rate.NeverRate(); ui.EnableCanvas(2); });
        Btn(page[7], "Later", Open(2));
    }

    /// <summary>A music source that plays on awake; the disabled ones wait for their fade in.</summary>
    static AudioSource Music(GameObject parent, string name, bool enabled)
    {
        var source = Obj(name, parent).AddComponent<AudioSource>();
        source.enabled = enabled;
        source.Play();
        return source;
    }

    #endregion

    #region Level

    /// <summary>
    /// The player starts south of a standing mirror; the beam runs east along z = 4. Carried into
    /// the beam and turned 45 degrees, the mirror sends it north onto the switch, which opens the
    /// door on the way to the finish and closes the gate.
    /// </summary>
    static void Level(int n)
    {
        // The old scene's objects are destroyed on load, so the list starts empty and holds only
        // this level's panels.
        panels.Clear();
        Add<PlayerData>(Obj("PlayerData"));
        var fader = Fader();

        // The player starts at (0, 1, -4), four units south of the mirror at the origin.
        var player = Obj("Player", position: new Vector3(0f, 1f, -4f));
        player.tag = "Player";
        Add<Rigidbody>(player, ("drag", 4f));
        Box(player, new Vector3(1f, 2f, 1f), true);
        Add<PlayerController>(player, ("moveSpeed", 4f), ("accForce", 30f), ("rotationSpeed", 0.05f));
        // The hold point sits one unit north of the player and becomes its child, so it moves with
        // the player.
        Add<PickingMirrors>(player, ("mirrorHold", Obj("MirrorHold", player, new Vector3(0f, 1f, -3f)).transform),
            ("hold", Obj("HoldEffect", player, player.transform.position).AddComponent<ParticleSystem>()));

        var offset = new Vector3(0f, 8f, -6f);
        var cam = Obj("Main Camera", position: player.transform.position + offset);
        cam.tag = "MainCamera";
        // The camera sits 8 up and 6 south of the player and looks back along the offset toward
        // it.
        cam.transform.rotation = Quaternion.LookRotation(-offset, Vector3.up);
        Add<Camera>(cam);
        Add<CamFollow>(cam, ("target", player.transform), ("offset", offset));

        // The template sits under an inactive parent, so it never wakes and Find never sees it;
        // copies get no parent and keep the template's own active flag, so they run.
        var pointer = Obj("LaserPointer", Obj("Prefabs", active: false));
        Box(pointer, new Vector3(0.2f, 0.2f, 0.2f), true);
        Add<Rigidbody>(pointer, ("isKinematic", true));
        Add<LaserPointer>(pointer);
        var laser = Obj("Laser", position: new Vector3(-6f, 1f, 4f));
        // Turning 90 degrees about y points the laser's forward along +x, so the beam starts at x
        // = -6 and runs east along z = 4.
        laser.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
        Add<LineRenderer>(laser);
        Add<Laser>(laser, ("laserPointerPrefab", pointer), ("mask", (LayerMask)1)); // the Default layer alone

        var mirror = Obj("Mirror", position: new Vector3(0f, 1f, 0f));
        mirror.tag = "Mirror";
        // The mirror starts turned -45 degrees; its box is solid, not a trigger.
        mirror.transform.rotation = Quaternion.AngleAxis(-45f, Vector3.up);
        Box(mirror, new Vector3(2f, 1f, 0.1f));

        var door = MakeDoor("Door", new Vector3(3f, 1.5f, 6f), false);
        // The sensor is a 3 by 3 by 3 trigger centred near the door at x = 3, z = 6.
        Add<DoorSensor>(Box(Obj("DoorSensor", position: new Vector3(3f, 1f, 6f)), new Vector3(3f, 3f, 3f), true).gameObject,
            ("door", door));
        // The gate is built inverse, so the switch closes it while it opens the door.
        var gate = MakeDoor("Gate", new Vector3(7f, 1.5f, 0f), true);

        // The switch box spans x from -2.2 to 0.8 at z = 10, so a beam sent north from x = 0
        // reaches it.
        var sw = Obj("Switch", position: new Vector3(-0.7f, 1f, 10f));
        sw.tag = "Trigger";
        Box(sw, new Vector3(3f, 2f, 1f));
        Add<AudioSource>(sw);
        // The Light child starts inactive at the switch's position.
        Add<Trigger>(sw, ("doorToOpen", new[] { door, gate }), ("triggerLight", Obj("Light", sw, sw.transform.position, false)));

        var pickable = Obj("Pickable", position: new Vector3(-3f, 1f, -4f));
        pickable.tag = "Pickable";
        Box(pickable, new Vector3(0.5f, 0.5f, 0.5f), true);
        Add<Pickable>(pickable);
        // The death zone is a trigger strip 6 wide at z = -9, behind the player's start.
        Add<DeathZone>(Box(Obj("DeathZone", position: new Vector3(0f, 1f, -9f)), new Vector3(6f, 2f, 1f), true).gameObject);

        var hud = Obj("HUD");
        var controls = Panel("Controls", hud, true);
        var pauseMenu = Panel("PauseMenu", hud, false);
        // The HUD shows Controls at the start and hides the pause menu.
        var inGame = Add<InGameUI>(hud, ("Controls", controls), ("pauseMenu", pauseMenu), ("sceneFader", fader));
        Btn(controls, "Pause", () => inGame.TogglePauseMenu(true));
        // The pick button panel sits inside Controls and starts hidden.
        var pick = Panel("Pick", controls, false);
        Add<UIControls>(hud, ("pickupBtn", pick), ("pickupAnim", Add<Animator>(pick)),
            ("mirrorControlAnim", Add<Animator>(Obj("MirrorControls", controls))));
        Btn(pauseMenu, "Resume", () => inGame.TogglePauseMenu(false));
        Btn(pauseMenu, "Restart", inGame.RestartLevel);
        Btn(pauseMenu, "Exit", inGame.ExitLevel);

        var finish = Obj("Finish", position: new Vector3(3f, 1f, 10f));
        Box(finish, new Vector3(2f, 2f, 1f), true);
        Add<LevelCompleteAd>(finish);
        // Levels 1 to 4 return to LevelSelect with their level number; level 5 shows the DemoEnd
        // panel instead.
        if (n < 5) {
            Add<LevelLoader>(finish, ("sceneFader", fader), ("sceneName", "LevelSelect"), ("level", n),
                ("tc", Add<AnalyticsEventTracker>(finish)));
        }
        else {
            var demoEnd = Panel("DemoEnd", hud, false);
            var demo = Add<FinishDemo>(finish, ("OnEnterFinish", new UnityEvent()));
            demo.OnEnterFinish.AddListener(() => demoEnd.SetActive(true));
        }

        // Only levels 1 and 2 have hints, and only level 2 shows its mirror hint from the start.
        if (n <= 2) {
            var tutorial = Obj("Tutorial");
            Add<TutorialManager>(tutorial, ("moveHelp", Panel("MoveHelp", tutorial, false)),
                ("rotateHelp", Panel("RotateHelp", tutorial, false)), ("pickupHelp", Panel("PickupHelp", tutorial, false)),
                ("mirrorHelp", Panel("MirrorHelp", tutorial, n == 2)), ("triggerHelp", Panel("TriggerHelp", tutorial, false)),
                ("levelComplete", Panel("LevelComplete", tutorial, false)));
        }
    }

    /// <summary>A door 3 high that opens by shrinking below 1 and closes by growing back to 3.</summary>
    static Door MakeDoor(string name, Vector3 position, bool inverse)
    {
        var go = Obj(name, position: position);
        // The y scale of 3 matches targetScale, so a door starts full height.
        go.transform.localScale = new Vector3(2f, 3f, 0.5f);
        Box(go, Vector3.one);
        return Add<Door>(go, ("scaleStep", 0.1f), ("targetScale", 3f), ("doorTrandform", go.transform), ("inverse", inverse));
    }

    #endregion

    #region Helpers

    /// <summary>A new object at a world position, under parent when one is given.</summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, bool active = true)
    {
        var go = new GameObject(name);
        // The position is set before SetParent, and SetParent keeps the world pose, so position is
        // always in world space.
        go.transform.position = position;
        if (parent != null) go.transform.SetParent(parent.transform);
        // During a scene build this only sets the flag; no messages are sent until the build ends.
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds the component and fills its fields by name, private ones too.</summary>
    static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component, new()
    {
        // During a scene build the new component does not wake yet, so the fields below are set
        // before its Awake runs.
        var component = go.AddComponent<T>();
        foreach (var field in fields)
            typeof(T).GetField(field.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, field.value);
        return component;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        return Add<BoxCollider>(go, ("size", size), ("isTrigger", trigger));
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Txt(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        var go = Obj(name, parent, active: active);
        // Registered so Host.LevelStatus can report whether the panel is shown.
        panels.Add(go);
        return go;
    }

    static SceneFader Fader()
    {
        var go = Obj("SceneFader");
        // Alpha 0 leaves the screen uncovered until FadeToScene runs; a fadeTime of 1 takes about
        // 60 frames at the engine's 1/60 s step.
        var group = Add<CanvasGroup>(go, ("alpha", 0f));
        return Add<SceneFader>(go, ("fadeGroup", group), ("fadeTime", 1f));
    }

    #endregion
}
