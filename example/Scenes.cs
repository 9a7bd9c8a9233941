using System.Collections.Generic;
using EventSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The scenes, built in code as the editor would have saved them, in build order: MainMenu,
/// NewGame, LoadGame, Level2, Credits. Level 1 is NewGame and LoadGame; "Master" (the managers,
/// the player, the camera and the HUD canvas) is built with it when missing and kept across loads.
/// </summary>
public static class Scenes
{
    public const string KeypadCode = "1234";

    // Item ids index PrefabDatabase.items.
    public const int BatteryId = 0, BloodBagId = 1, LiftKeyId = 2, HeliKeyId = 3, NoteId = 4;

    static readonly Vector3 LiftSpot = new Vector3(20f, -1f, 0f);

    public static void Register()
    {
        SceneManager.AddScene("MainMenu", MainMenu);
        SceneManager.AddScene("NewGame", Level1);
        SceneManager.AddScene("LoadGame", Level1);
        SceneManager.AddScene("Level2", Level2);
        SceneManager.AddScene("Credits", Credits);
    }

    static void Prefabs()
    {
        if (Resources.Load("Prefabs/Item/Battery") != null) return;
        Resources.AddPrefab("Prefabs/Item/Battery", Battery());
        Resources.AddPrefab("Prefabs/Item/BloodBag", BloodBag());
        Resources.AddPrefab("Prefabs/Item/LiftKey", Readable("LiftKey", LiftKeyId, "item_liftkey", "liftkey_text", true));
        Resources.AddPrefab("Prefabs/Item/HeliKey", Readable("HeliKey", HeliKeyId, "item_helikey", "helikey_text", true));
        Resources.AddPrefab("Prefabs/Item/Note", Readable("Note", NoteId, "item_note", "note_text", false));
        Resources.AddPrefab("Prefabs/RoomLight/Level1/Level1_RoomType1", RoomOverlay("Level1_RoomType1", 8f, 6f));
    }

    /// <summary>The audio manager lives on its own root object, kept across loads.</summary>
    static void Audio()
    {
        if (!AudioManager.Instance) Add<AudioManager>(Obj("AudioManager"));
    }

    #region MainMenu
    static void MainMenu()
    {
        Prefabs();
        Audio();
        if (!GameObject.Find("EventSystem")) Add<DontDestroyOnLoad>(Obj("EventSystem"));

        GameObject canvas = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f, 1920, 1080);
        Add<CanvasScaler>(canvas, c => c.referenceResolution = new Vector2(1920, 1080));
        Picture("Title", canvas.transform, "GUI/title", 0, 300, 800, 200);

        GameObject fade = Picture("Screen Fade", canvas.transform, "GUI/black", 0, 0, 1920, 1080).gameObject;
        Add<Fader>(fade, c => { c.fadeImage = fade.GetComponent<Image>(); c.fadeTime = 1f; });
        fade.SetActive(false);

        GameObject transition = UI("Transition", canvas.transform, 0, 0, 1920, 1080);
        Animator anim = Add<Animator>(transition);
        transition.SetActive(false);

        GameObject loadingScreen = Label("Loading", canvas.transform, "Loading...").gameObject;
        loadingScreen.SetActive(false);
        LoadingScene loading = Add<LoadingScene>(UI("SceneLoader", canvas.transform), c => c.loadingScreen = loadingScreen);

        GameObject menu = UI("Menu", canvas.transform);
        SceneButtonControl control = menu.AddComponent<SceneButtonControl>();
        Button play = Button("Play", canvas.transform, control.GoToGamePlay, null, 0, 100);
        Button cont = Button("Continue", canvas.transform, control.GoToContinue, null, 0, 20);
        Button credits = Button("Credits", canvas.transform, control.GoToCredits, null, 0, -60);
        Button("ResetSave", canvas.transform, control.ResetSave, null, 0, -140);
        Set(control, "fade", fade);
        Set(control, "loading", loading);
        Set(control, "btn_continue", cont.gameObject);
        Set(control, "btn_credits", credits.gameObject);
        Set(control, "transitionAnim", anim);

        GameObject window = UI("DonationWindow", canvas.transform, 0, 0, 600, 400);
        Label("DonationText", window.transform, "Enjoying the game? Buy us a coffee.");
        window.SetActive(false);
        DonationWindow donation = Add<DonationWindow>(UI("Donation", canvas.transform), c =>
        {
            c.donation_window = window;
            c.donation_website = "https://example.com/donate";
        });
        Button("Donate", canvas.transform, donation.GoToDonationWindow, null, 800, -450);
        Button("DonateNow", window.transform, donation.Donate, null, -100, -150);
        Button("CloseDonation", window.transform, donation.CloseDonationWindow, null, 100, -150);
    }
    #endregion

    #region Credits
    static void Credits()
    {
        Audio();
        GameObject canvas = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f, 1920, 1080);
        GameObject fade = Picture("Screen Fade", canvas.transform, "GUI/black", 0, 0, 1920, 1080).gameObject;
        Fader fader = Add<Fader>(fade, c => { c.fadeImage = fade.GetComponent<Image>(); c.fadeTime = 1f; });
        fade.SetActive(false);

        // The panel starts one panel height below the anchor and scrolls up until its end shows.
        GameObject panel = UI("CreditsPanel", canvas.transform, 0, -3000, 1920, 3000);
        Label("CreditsText", panel.transform, "Thanks for playing.\nWritten and drawn by the team.\nMusic and sound by the team.");
        ScrollingTopDown scroll = Add<ScrollingTopDown>(panel, c => { c.durationInSecond = 20f; c.fade = fader; });
        On(panel, EventTriggerType.PointerDown, d => scroll.IncreaseSpeed());
        On(panel, EventTriggerType.PointerUp, d => scroll.OriginalSpeed());
    }
    #endregion

    #region Master
    static void Master()
    {
        GameObject master = Obj("Master");
        Transform m = master.transform;

        Add<EventManager>(Obj("EventManager", m));
        Add<LocalizeManager>(Obj("LocalizeManager", m));
        Add<LogManager>(Obj("LogManager", m), c => c.levels = new[]
        {
            Logs(new LogItem { subjectKey = "log_bed_subject", locationKey = "log_bed_location", logKey = "story_bed" }),
            Logs(new LogItem { subjectKey = "log_chart_subject", locationKey = "log_chart_location", logKey = "story_chart" }),
            Logs(), Logs(), Logs(),
        });
        Add<PrefabDatabase>(Obj("PrefabDatabase", m), c => c.items = new[]
        {
            Resources.Load("Prefabs/Item/Battery") as GameObject,
            Resources.Load("Prefabs/Item/BloodBag") as GameObject,
            Resources.Load("Prefabs/Item/LiftKey") as GameObject,
            Resources.Load("Prefabs/Item/HeliKey") as GameObject,
            Resources.Load("Prefabs/Item/Note") as GameObject,
        });
        CheckPoint checkPoint = Add<CheckPoint>(Obj("CheckPoint", m));
        Add<UnityAdvertisements>(Obj("UnityAdvertisements", m));

        // The player.
        GameObject player = Obj("Player", m, 0, 0, PlayerLayer);
        player.tag = "Player";
        Sprite(player, "Characters/stuart");
        Add<Animator>(player);
        Add<Rigidbody2D>(player, c => c.drag = 10f);
        Add<CircleCollider2D>(player, c => c.radius = 0.3f);
        Inventory inventory = Add<Inventory>(player, c => c.maxSize = 8);
        CharacterManager character = Add<CharacterManager>(player, c => c.movementSpeed = 20f);
        Add<ObjectSortingOrder>(player);
        Add<EnemyCloseBy>(player, c => { c.enemyLayer = 1 << EnemyLayer; c.radius = 4f; c.debugUp = Vector3.forward; });
        GameObject flashlight = Obj("Flashlight", player.transform);
        MeshFilter cone = Add<MeshFilter>(flashlight);
        Add<MeshRenderer>(flashlight);
        FieldOfView fov = Add<FieldOfView>(player, c =>
        {
            c.maxViewRadius = 5f; c.minViewRadius = 2f; c.viewAngle = 60f; c.meshResolution = 0.2f;
            c.targetMask = 1 << EnemyLayer; c.obstacleMask = 1 << WallLayer; c.viewMeshFilter = cone;
            c.raycastEdgeResolveInterations = 4; c.raycastEdgeDistanceThreshold = 0.5f;
        });
        GameObject glow = Obj("GlowTrigger", player.transform, 0, -0.8f, IgnoreRaycastLayer);
        Box(glow, 0.8f, 0.8f, true);
        Add<GlowObjectCloseBy>(glow, c => { c.objectLayer = 1 << InteractableLayer; c.lightLayer = 1 << LightLayer; });

        // The camera follows the player.
        GameObject camera = Obj("Main Camera", m, 0, 0);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -10);
        Add<Camera>(camera, c => c.orthographicSize = 5f);
        Add<CameraMovement>(camera, c => { c.player = player; c.offset = Vector3.zero; c.LerpReactionSpeed = 0.1f; });
        Sprite(Obj("Background", camera.transform), "Backgrounds/darkness");

        // The HUD canvas.
        GameObject canvas = UI("Canvas", m, Screen.width / 2f, Screen.height / 2f, 1920, 1080);
        Transform ui = canvas.transform;
        Add<CanvasScaler>(canvas, c => c.referenceResolution = new Vector2(1920, 1080));

        GameObject hud = UI("HUD", ui);
        Image health = Picture("HealthBar", hud.transform, "GameAssets/GUI/HP/health1", -700, 480, 300, 40);
        Image battery = Picture("BatteryBar", hud.transform, "GameAssets/GUI/Battery/battery1", -700, 430, 300, 40);
        Add<BarManager>(hud, c => { c.healthBar = health.gameObject; c.batteryBar = battery.gameObject; });
        Add<TimeDisplay>(Label("Time", hud.transform, "00:00", null, 0, 480).gameObject);
        GameObject portrait = Picture("Portrait", hud.transform, "GUI/portrait", -880, 460, 120, 120).gameObject;
        Add<Portrait>(portrait, c => c.timeBetweenIdle = 5f);
        // The blood and low-health overlays are drawn over the HUD without catching pointers.
        GameObject blood = Picture("BloodEffect", ui, "GUI/blood_hurt", 0, 0, 1920, 1080).gameObject;
        blood.GetComponent<Image>().raycastTarget = false;
        Add<AudioSource>(blood);
        Add<BloodEffect>(blood, c =>
        {
            c.effects = new[] { Art("GUI/blood_hurt"), Art("GUI/blood_neardeath"), Art("GUI/blood_dead") };
            c.pulseRate = 2f;
        });
        GameObject lowHealth = Picture("LowHealth", ui, "GUI/low_health", 0, 0, 1920, 1080).gameObject;
        lowHealth.GetComponent<Image>().raycastTarget = false;
        Add<AudioSource>(lowHealth);
        Add<LowHealthSpecialEffect>(lowHealth, c =>
        {
            c.lowHealthFade = true; c.fadingSpeed = 1f; c.soundEffect = Resources.Load<AudioClip>("heartbeat");
        });
        Add<SpecialEffectManager>(hud, c => c.lowHealthSpecialEffect = lowHealth);

        // Controls: joystick and buttons.
        GameObject controls = UI("Controls", ui);
        GameObject joyBg = Picture("JoystickBG", controls.transform, "GUI/joystick_bg", -760, -340, 300, 300).gameObject;
        GameObject joyFg = Picture("JoystickFG", joyBg.transform, "GUI/joystick_fg", 0, 0, 120, 120).gameObject;
        JoyControl joy = Add<JoyControl>(joyBg, c => { c.character = player; c.joystick_BG = joyBg; c.joystick_FG = joyFg; });
        On(joyBg, EventTriggerType.BeginDrag, joy.BeginDrag);
        On(joyBg, EventTriggerType.Drag, d => joy.OnDragging());
        On(joyBg, EventTriggerType.EndDrag, d => joy.ReturnOrigin());

        GamePlayButtonControls buttons = Add<GamePlayButtonControls>(master, c =>
        {
            c.flashlight = flashlight; c.character = player; c.raycastDistance = 2.5f;
            c.interactableMask = 1 << InteractableLayer; c.lightMask = 1 << LightLayer; c.batteryDrainRate = -1f;
        });

        GameObject fade = Picture("Screen Fade", ui, "GUI/black", 0, 0, 1920, 1080).gameObject;
        Image fadeImage = fade.GetComponent<Image>();
        fadeImage.enabled = false;
        fadeImage.color = new Color(0, 0, 0, 0);
        Fader fader = Add<Fader>(fade, c => { c.fadeImage = fadeImage; c.fadeTime = 1f; });

        // Panels are built first so the HUD buttons can open them.
        InventoryDisplay inventoryDisplay = InventoryPanel(ui, inventory);
        LogUI logUI = LogSheet(ui);
        GameObject savePanel = SavePanel(ui);
        GameObject codeLock = UI("CodelockUI", ui, 0, 0, 600, 800);
        GameObject lift = UI("LiftUI", ui, 0, 0, 600, 400);
        GameObject dialogue = UI("DialogueUI", ui, 0, -380, 1600, 300);
        GameObject notification = UI("Notification", ui, 0, 380, 900, 120);

        UIManager groups = Add<UIManager>(Obj("UIManager", m), c => c.elements = new[]
        {
            new UIElement { name = "HUD", element = hud },
            new UIElement { name = "Controls", element = controls },
        });
        LocalizeManager localize = master.GetComponentInChildren<LocalizeManager>();

        var hudButtons = new List<Button>
        {
            Button("LightButton", controls.transform, buttons.LightSwitch, "ui_light", 760, -200),
            Button("InteractButton", controls.transform, buttons.Interaction, "ui_interact", 760, -340),
            Button("InventoryButton", controls.transform, () => { inventoryDisplay.Activate(); groups.DisableUI("Controls"); }, "ui_inventory", 560, -340),
            Button("LogButton", controls.transform, () => { logUI.Activate(); groups.DisableUI("Controls"); }, "ui_log", 560, -200),
            Button("SaveMenuButton", controls.transform, () => { savePanel.SetActive(true); savePanel.GetComponent<Save>().Toggle(); }, "ui_save", 760, 340),
            Button("MenuButton", controls.transform, () => GameManager.Instance.ReturnToMainMenu(), "ui_menu", 760, 460),
        };
        // The language buttons stay on screen while the inventory hides the controls.
        Button("English", hud.transform, () => localize.ChangeLanguage("en"), null, 560, 460);
        Button("Chinese", hud.transform, () => localize.ChangeLanguage("zh"), null, 360, 460);
        Button("CloseInventory", inventoryDisplay.transform, () => { inventoryDisplay.DeActivate(); groups.EnableUI("Controls"); }, "ui_close", 600, -300);
        Button("CloseLog", logUI.transform, () => { logUI.Close(); groups.EnableUI("Controls"); }, "ui_close", 600, -300);

        DisableUI Blocker(GameObject go) =>
            Add<DisableUI>(go, c => { c.uiToDisable = hudButtons.ToArray(); c.joyControl = joy; });
        Blocker(savePanel);

        // Keypad.
        Blocker(codeLock);
        var digits = new Image[4];
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = Picture("CodeDigit" + (i + 1), codeLock.transform, "GUI/keypad_light", -150 + i * 100, 300, 60, 60);
            digits[i].enabled = false;
        }
        CodeLock keypad = Add<CodeLock>(codeLock, c =>
        {
            c.availableNumbers = "0123456789"; c.codeLength = KeypadCode.Length; c.code = KeypadCode; c.key = digits;
        });
        for (int n = 0; n <= 9; n++)
        {
            int digit = n;
            Button("Key" + n, codeLock.transform, () => keypad.Input(digit), null, -100 + (n % 3) * 100, 150 - (n / 3) * 100);
        }
        codeLock.SetActive(false);

        // Lift panel: it hides itself on Start.
        Blocker(lift);
        Lift liftPanel = Add<Lift>(lift, c => { c.fade = fader; c.position = LiftSpot; c.direction = Vector3.down; });
        Button("Floor1", lift.transform, () => liftPanel.ChangeScene("NewGame"), "ui_floor1", -100, 0);
        Button("Floor2", lift.transform, () => liftPanel.ChangeScene("Level2"), "ui_floor2", 100, 0);
        Button("CloseLift", lift.transform, liftPanel.Disable, "ui_close", 0, -150);

        // Dialogue box: it hides itself on Awake.
        Blocker(dialogue);
        Text dialogueText = Label("DialogueText", dialogue.transform);
        Dialogue box = Add<Dialogue>(dialogue, c => c.text = dialogueText);
        Button("DialogueNext", dialogue.transform, box.Next, "ui_next", 700, -100);

        // Notification: it hides itself on Start.
        Image icon = Picture("NotificationIcon", notification.transform, null, -400, 0, 80, 80);
        Text message = Label("NotificationText", notification.transform);
        Notification notify = Add<Notification>(notification, c =>
        {
            c.sprites = new[] { Art("GUI/notice"), Art("GUI/notice_key") }; c.imageObj = icon; c.textObj = message;
        });
        Button("NotificationNext", notification.transform, notify.Next, "ui_ok", 400, 0);

        // Game over: the ad button reloads the checkpoint.
        GameObject gameOver = UI("GameOver", ui, 0, 0, 1920, 1080);
        Label("GameOverText", gameOver.transform, "", "ui_gameover", 0, 200);
        Button("WatchAd", gameOver.transform, checkPoint.Reload, "ui_watchad", 0, 0);
        Button("GameOverMenu", gameOver.transform, () => GameManager.Instance.ReturnToMainMenu(), "ui_menu", 0, -100);
        gameOver.SetActive(false);
        character.gameOver = gameOver;
        Set(checkPoint, "objectsToDisable", new[] { gameOver });

        Add<GameManager>(master, c => { c.clockSpeed = 30f; c.fade = fade; });
    }

    static LogManager.LogLevel Logs(params LogItem[] items) => new LogManager.LogLevel { logs = items };

    static InventoryDisplay InventoryPanel(Transform ui, Inventory inventory)
    {
        GameObject panel = UI("InventoryUI", ui, 0, 0, 1400, 800);
        Add<AudioSource>(panel);
        Text name = Label("ItemName", panel.transform, "", null, 300, 200);
        Image display = Picture("ItemDisplay", panel.transform, null, 300, 0, 200, 200);
        InventoryDisplay inv = Add<InventoryDisplay>(panel, c => { c.itemName = name; c.itemDisplay = display; c.inventory = inventory; });
        Button use = Button("UseButton", panel.transform, inv.Use, "ui_use", 300, -200);
        inv.useButton = use.transform;
        string[] kinds = { "Battery", "BloodBag", "LiftKey", "HeliKey", "Note" };
        string[] keys = { "item_battery", "item_bloodbag", "item_liftkey", "item_helikey", "item_note" };
        var slots = new Slot[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            Button b = Button("Slot_" + kinds[i], panel.transform, null, null, -500 + i * 130, 200);
            Image slotIcon = Picture("Icon", b.transform, null, 0, 0, 80, 80);
            Text count = Label("Count", b.transform, "", null, 40, -40);
            GameObject highlight = Picture("Highlight", b.transform, "GUI/slot_selected", 0, 0, 110, 110).gameObject;
            Slot slot = Add<Slot>(b.gameObject, c => { c.itemNameKey = keys[i]; c.icon = slotIcon; c.count = count; c.highlight = highlight; });
            highlight.SetActive(false);
            b.onClick.AddListener(() => inv.Select(slot));
            slots[i] = slot;
        }
        inv.slots = slots;
        return inv;
    }

    static LogUI LogSheet(Transform ui)
    {
        GameObject panel = UI("LogSheet", ui, 0, 0, 1400, 900);
        Text text = Label("LogText", panel.transform);
        Scrollbar bar = Add<Scrollbar>(UI("LogScrollbar", panel.transform, 650, 0, 30, 800));
        LogUI log = Add<LogUI>(panel);
        Set(log, "uiText", text);
        Set(log, "scrollbar", bar);
        for (int i = 0; i < 5; i++)
        {
            int page = i;
            Button("LogPage" + (i + 1), panel.transform, () => log.GetLevelText(page), null, -400 + i * 200, 400);
        }
        return log;
    }

    static GameObject SavePanel(Transform ui)
    {
        GameObject panel = UI("SavePanel", ui, 0, 0, 1000, 700);
        Save save = Add<Save>(panel);
        GameObject list = UI("SaveSlots", panel.transform, 0, 100, 900, 400);
        for (int i = 0; i < 3; i++)
        {
            int slot = i;
            Button b = Button("SaveSlot" + (i + 1), list.transform, () => save.Select(slot), null, 0, 120 - i * 120);
            Add<Text>(b.gameObject);
        }
        Add<SetSaveData>(list);
        Button("SaveGame", panel.transform, save.SaveGame, "ui_save", -150, -250);
        Button("CloseSave", panel.transform, save.No, "ui_close", 150, -250);
        panel.SetActive(false);
        return panel;
    }
    #endregion

    #region Items
    static T Item<T>(string name, int id, string key, int maxStack) where T : ItemBase
    {
        GameObject go = Obj(name);
        return Add<T>(go, c =>
        {
            c.id = id; c.itemNameKey = key; c.stack = 1; c.maxStack = maxStack; c.sprite = Art("Items/" + name);
        });
    }

    static GameObject Battery()
    {
        Battery item = Item<Battery>("Battery", BatteryId, "item_battery", 2);
        item.replenishAmount = 100;
        return item.gameObject;
    }

    static GameObject BloodBag()
    {
        Bloodbag item = Item<Bloodbag>("BloodBag", BloodBagId, "item_bloodbag", 2);
        item.healAmount = 100;
        return item.gameObject;
    }

    /// <summary>Readable items: the note, and the keys, which describe themselves when used.</summary>
    static GameObject Readable(string name, int id, string nameKey, string descriptionKey, bool isKey)
    {
        DialogueItem item = Item<DialogueItem>(name, id, nameKey, 1);
        item.descriptionKey = descriptionKey;
        item.key = isKey;
        return item.gameObject;
    }


    /// <summary>Every item in a level is a copy of its prefab, like those the game spawns and
    /// loads, so copies of one item share a name and stack.</summary>
    static GameObject Copy(string item) => (GameObject)Object.Instantiate(Resources.Load("Prefabs/Item/" + item));
    #endregion

    #region Levels
    static GameObject RoomOverlay(string name, float width, float height)
    {
        GameObject go = Obj(name + "_Light");
        go.tag = "RoomLight";
        Sprite(go, "Lights/" + name);
        Box(go, width, height, true);
        return go;
    }

    static Prop Prop(string name, float x, float y, params GameObject[] items)
    {
        GameObject go = Obj(name, null, x, y, InteractableLayer);
        Sprite(go, "Props/" + name);
        Box(go, 1f, 1f);
        Add<ObjectSortingOrder>(go);
        Prop prop = Add<Prop>(go, c =>
        {
            c.sprite = new[] { Art("Props/" + name) };
            c.glowSprite = new[] { Art("Props/" + name + "_glow") };
        });
        foreach (GameObject item in items) item.transform.SetParent(go.transform, false);
        prop.itemContained = new List<GameObject>(items);
        return prop;
    }

    static Door Door(string name, float x, float y, bool locked)
    {
        GameObject go = Obj(name, null, x, y, InteractableLayer);
        Sprite(go, "Props/door");
        Box(go, 1f, 1f);
        Box(Obj("Light Hitbox", go.transform, 0, 0, WallLayer), 1f, 1f);
        return Add<Door>(go, c => { c.locked = locked; c.doorSFXName = "door_open"; });
    }

    static T Interactable<T>(string name, float x, float y, System.Action<T> init) where T : Component
    {
        GameObject go = Obj(name, null, x, y, InteractableLayer);
        Sprite(go, "Props/" + name);
        Box(go, 1f, 1f);
        return Add(go, init);
    }

    static void Wall(string name, float x, float y, float width, float height)
    {
        GameObject go = Obj(name, null, x, y, WallLayer);
        Sprite(go, "Walls/wall");
        Box(go, width, height);
    }

    static TriggerScene Stairs(string name, float x, string scene, Vector3 arrival)
    {
        GameObject go = Obj(name, null, x, 0, IgnoreRaycastLayer);
        Sprite(go, "Props/stairs");
        Box(go, 1f, 3f, true);
        return Add<TriggerScene>(go, c => { c.sceneName = scene; c.characterPos = arrival; c.direction = Vector3.left; });
    }

    static void RoomLight(string name, float x, float y, float roomX, float roomY)
    {
        GameObject room = Obj("Room_" + name);
        GameObject lightSwitch = Obj(name, room.transform, x, y, LightLayer);
        Sprite(lightSwitch, "Props/lightswitch");
        Box(lightSwitch, 1f, 1f);
        Add<RoomLight>(lightSwitch);
        UI("Type1", room.transform).transform.localPosition = new Vector3(roomX, roomY, 0);
    }

    static GameObject Zombie(string name, float x, float y, float speed, float viewRadius, float viewAngle)
    {
        GameObject go = Obj(name, null, x, y, IgnoreRaycastLayer);
        Sprite(go, "Enemies/" + name);
        Add<Animator>(go);
        Add<Rigidbody2D>(go, c => c.drag = 10f);
        Add<CircleCollider2D>(go, c => c.radius = 0.3f);
        Add<NavMeshAgent2D>(go, c => { c.speed = speed; c.stoppingDistance = 0.5f; });
        Add<Enemy>(go, c =>
        {
            c.maxSpeed = speed; c.cowerSpeed = 1f; c.cowerDuration = 2f; c.steeringForce = 0.2f;
            c.avoidanceDistance = 1f; c.avoidanceForce = 1f; c.avoidanceAngle = 60f;
            c.attackDamage = 10f; c.attackRange = 1f; c.attackSpeed = 2f;
            c.viewAngle = viewAngle; c.viewRadius = viewRadius; c.obstacleLayer = 1 << WallLayer; c.footstepSFXName = "zombie_step";
        });
        Add<ObjectSortingOrder>(go);
        Box(Obj("Hitbox", go.transform, 0, 0, EnemyLayer), 0.8f, 0.8f, true);
        return go;
    }

    static void Zombies()
    {
        GameObject ward = Zombie("WardZombie", 28f, -7f, 1f, 4f, 90f);
        NZBehaviour nz = Add<NZBehaviour>(ward, c =>
        {
            c.idle = Add<NZIdle>(ward, s => { s.idleMinDuration = 2f; s.idleMaxDuration = 4f; });
            c.chase = Add<ChaseState>(ward, s => s.playerMask = 1 << PlayerLayer);
            c.cower = Add<CowerState>(ward, s => s.reactSFXName = "zombie_ward_react");
            c.attack = Add<AttackState>(ward, s => s.attackSFXName = "zombie_ward_attack");
            c.hide = Add<HideState>(ward, s => { s.hideDuration = 5f; s.reactSFXName = "zombie_ward_hide"; });
        });
        Set(nz, "enemyLayer", (LayerMask)(1 << EnemyLayer));

        GameObject blind = Zombie("BlindZombie", 60f, -30f, 0.3f, 3f, 360f);
        Add<CZBehaviour>(blind, c =>
        {
            c.idle = Add<CZIdle>(blind);
            c.chase = Add<ChaseState>(blind, s => s.playerMask = 1 << PlayerLayer);
            c.attack = Add<AttackState>(blind, s => s.attackSFXName = "zombie_blind_attack");
            c.hide = Add<HideState>(blind, s => { s.hideDuration = 5f; s.reactSFXName = "zombie_blind_hide"; });
        });

        GameObject boss = Zombie("Boss", 0f, -20f, 1.5f, 5f, 90f);
        boss.GetComponent<Enemy>().attackDamage = 25f;
        Transform[] patrol = { Obj("BossPatrol1", null, -4f, -20f).transform, Obj("BossPatrol2", null, 4f, -20f).transform };
        BossBehaviour b = Add<BossBehaviour>(boss, c =>
        {
            c.idle = Add<IdleState>(boss, s => { s.patrolPoints = patrol; s.idleMinDuration = 1f; s.idleMaxDuration = 2f; });
            c.cower = Add<CowerState>(boss, s => s.reactSFXName = "zombie_boss_react");
            c.ramp = Add<RampState>(boss, s => { s.chargeDuration = 1.5f; s.rampSpeed = 20f; });
        });
        Set(b, "enemyLayer", (LayerMask)(1 << EnemyLayer));
    }

    static void Scenery()
    {
        GameObject bat = Obj("Bat", null, 2f, 3f);
        Sprite(bat, "Scenery/bat");
        Add<MoveUpDown>(bat, c => { c.velocity = new Vector2(0f, 0.5f); c.interval = 1.5f; });

        GameObject radio = Obj("Radio", null, 6f, 3f);
        Sprite(radio, "Scenery/radio");
        Speaker(radio, "radio_static");
        Add<TimeBetweenAudio>(radio, c => c.minMaxTime = new Vector2(5f, 10f));

        GameObject bell = Obj("Bell", null, 10f, 3f);
        Sprite(bell, "Scenery/bell");
        Speaker(bell, "bell");
        PlayAudio ring = Add<PlayAudio>(bell);
        On(bell, EventTriggerType.PointerDown, d => ring.PlaySound());

        GameObject trolley = Obj("Trolley", null, 14f, -5f);
        Sprite(trolley, "Scenery/trolley");
        Box(trolley, 1f, 0.6f);
        Add<MoveUpDown>(trolley, c => { c.velocity = new Vector2(0.5f, 0f); c.interval = 2f; });
        Add<NavMeshObstacle2D>(trolley);

        GameObject cat = Obj("Cat", null, -2f, 0f);
        Sprite(cat, "Scenery/cat");
        Add<NavMeshAgent2D>(cat, c => c.speed = 2f);
        Add<Move>(cat);
    }

    static void Timelines()
    {
        GameObject first = Obj("IntroTimeline");
        GameObject second = Obj("SecondTimeline");
        // The second timeline lasts 10 s: its only clip is an empty marker at its end (an empty
        // timeline would end the frame it starts).
        var secondTimeline = new TimelineAsset { tracks = { new TrackAsset { clips = { new TimelineClip { start = 10 } } } } };
        PlayableDirector secondDirector = Add<PlayableDirector>(second, c => { c.playOnAwake = false; c.playableAsset = secondTimeline; });
        var track = new DialogueTrack();
        var clip = new DialogueClip();
        Add<PlayableDirector>(first, c =>
        {
            clip.diretorReference = new ExposedReference<PlayableDirector> { defaultValue = c };
            clip.diretorReference2 = new ExposedReference<PlayableDirector> { defaultValue = secondDirector };
            track.clips.Add(new TimelineClip { start = 0.5, duration = 3, asset = clip });
            c.playableAsset = new TimelineAsset { tracks = { track } };
            c.SetGenericBinding(track, Object.FindObjectsOfType<Dialogue>(true)[0]);
        });
    }

    /// <summary>Level 1, for NewGame and LoadGame; the player starts at the origin facing down.</summary>
    static void Level1()
    {
        Prefabs();
        Audio();
        if (!GameObject.Find("Master")) Master();

        Wall("WallTop", 16f, 3.5f, 38f, 0.5f);
        Wall("WallBottomWest", 11.5f, -3.5f, 29f, 0.5f);
        Wall("WallBottomEast", 33f, -3.5f, 6f, 0.5f);

        var props = new List<Prop>
        {
            Prop("Cabinet", 0f, -2f, Copy("Battery")),
            Prop("Desk", 0f, 2f, Copy("BloodBag")),
            Prop("Locker", 4f, -2f, Copy("Battery")),
            Prop("Bed", 4f, 2f),
            Prop("Bin", 8f, -2f, Copy("Battery")),
            Prop("Shelf", 12f, -2f, Copy("Note"), Copy("LiftKey")),
            Prop("Crate", 12f, 2f),
            Prop("Safe", 16f, -2f, Copy("HeliKey")),
        };
        props[1].beforeDialogueKey = "desk_before";
        props[3].storyKey = "story_bed";
        props[3].beforeDialogueKey = "bed_before";
        props[5].interactDialogueKey = "shelf_empty";
        props[6].spawnChance = 1f;
        props[7].lockedItemId = LiftKeyId;
        Add<InteractScript>(props[0].gameObject);
        On(props[0].gameObject, EventTriggerType.PointerDown, d => props[0].GetComponent<InteractScript>().Interact());

        GameObject dripObject = Obj("Drip", null, 8f, 2f, InteractableLayer);
        Sprite(dripObject, "Props/drip_full");
        Box(dripObject, 1f, 1f);
        GameObject dripBag = Copy("BloodBag");
        dripBag.transform.SetParent(dripObject.transform, false);
        props.Add(Add<Drip>(dripObject, c =>
        {
            c.sprite = new[] { Art("Props/drip_empty"), Art("Props/drip_full") };
            c.glowSprite = new[] { Art("Props/drip_empty_glow"), Art("Props/drip_full_glow") };
            c.itemContained = new List<GameObject> { dripBag };
        }));

        Door[] doors = { Door("WardDoor", 16f, 2f, false), Door("OfficeDoor", 20f, 2f, true) };
        Interactable<LiftTrigger>("Lift", 20f, -2f, c => { c.keyID = LiftKeyId; c.dialogueKey = "lift_nokey"; });
        Interactable<Escape>("Helipad", 24f, -2f, c =>
        {
            c.keyID = HeliKeyId; c.escapeDialogueKey = "escape"; c.helicopterNearbyDialogueKey = "heli_nokey"; c.emptyDialogueKey = "heli_far";
        });
        Interactable<SavePoint>("SavePoint", 24f, 2f, c => c.glowSprite = Art("Props/SavePoint_glow"));
        RoomLight("Level1_RoomType1", 28f, -2f, 28f, -7f);

        GameObject zone = Obj("StoryZone", null, 30f, 0f, IgnoreRaycastLayer);
        Box(zone, 1f, 3f, true);
        StoryTrigger story = Add<StoryTrigger>(zone, c => c.storyKey = "story_zone1");
        Stairs("StairsUp", 33f, "Level2", new Vector3(31f, 0f, 0f));

        Zombies();
        Scenery();
        Timelines();

        Add<RoomLightManager>(Obj("RoomLightManager"), c => { c.lightDuration = 10f; c.coolDownDuration = 5f; });
        Add<LevelManager>(Obj("LevelManager"), c =>
        {
            c.level = 1; c.props = props.ToArray(); c.doors = doors; c.storyTriggers = new[] { story };
        });
        FadeIn();
    }

    /// <summary>A level is entered from black (stairs, lift, a reload after death), so it fades in.</summary>
    static void FadeIn()
    {
        Fader fader = Object.FindObjectsOfType<Fader>(true)[0];
        if (fader.fadeImage.enabled) fader.FadeIn();
    }

    /// <summary>Level 2: stairs back down, the lift, a story prop and a gurney with a blood bag; RoomLight has no room of level 2, so no light switch.</summary>
    static void Level2()
    {
        Prefabs();
        Audio();
        Wall("WallTop", 16f, 3.5f, 38f, 0.5f);
        Prop gurney = Prop("Gurney", 28f, -2f, Copy("BloodBag"));
        Prop chart = Prop("Chart", 28f, 2f);
        chart.storyKey = "story_chart";
        Interactable<LiftTrigger>("Lift", 20f, -2f, c => { c.keyID = LiftKeyId; c.dialogueKey = "lift_nokey"; });
        Stairs("StairsDown", 33f, "NewGame", new Vector3(31f, 0f, 0f));
        Add<RoomLightManager>(Obj("RoomLightManager"), c => { c.lightDuration = 10f; c.coolDownDuration = 5f; });
        Add<LevelManager>(Obj("LevelManager"), c =>
        {
            c.level = 2; c.props = new[] { gurney, chart }; c.doors = new Door[0]; c.storyTriggers = new StoryTrigger[0];
        });
        FadeIn();
    }
    #endregion
}
