// The scene that Unity would load, built with the game's real classes and wired as the inspector
// would; the order of creation is the order of Start. Art and sound are blank placeholders.
using System.Collections.Generic;
using IAP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every object and component the game expects and fills their inspector fields; the three
/// static fields hand the host the objects it needs that have no static link of their own.
/// </summary>
public static class Scene
{
    public static EnemyController enemy;
    public static GameObject noMoneyMenu;
    public static InAppManager store;

    /// <summary>
    /// Creates a named GameObject carrying one new component T and hangs it under parent, or leaves
    /// it at the root when parent is null.
    /// </summary>
    static T Make<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        T c = go.AddComponent<T>();
        if (parent != null) go.transform.SetParent(parent.transform);
        return c;
    }

    /// <summary>
    /// Same as Make without a component: used for screens, submenus and buttons that are only shown
    /// or hidden.
    /// </summary>
    static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    // Six skin parts under a monster: damage left/right, body, speed left/right, tail.
    static SpriteRenderer[] Parts(GameObject monster)
    {
        // The order is the contract: Build assigns index 0 to damage left through 5 to tail, for
        // the menu monster, the player and the enemy alike.
        string[] names = { "DamageLeft", "DamageRight", "Body", "SpeedLeft", "SpeedRight", "Tail" };
        SpriteRenderer[] parts = new SpriteRenderer[6];
        for (int i = 0; i < 6; i++) parts[i] = Make<SpriteRenderer>(names[i], monster);
        return parts;
    }

    static MonsterSkin Skin(string name, int startImprove)
    {
        // Sprites carry the skin name and tier in their names, so the printed skin shows which
        // tier was picked.
        MonsterSkin skin = new MonsterSkin { name = name };
        // One tier per three improvements: 17 needs six.
        for (int tier = 0; tier < 6; tier++)
        {
            skin.sprDamage.Add(new Sprite(name + " damage " + tier));
            skin.sprBody.Add(new Sprite(name + " body " + tier));
            skin.sprSpeed.Add(new Sprite(name + " speed " + tier));
            skin.sprTail.Add(new Sprite(name + " tail " + tier));
        }
        // Three equal start values, e.g. Skin("Monster 2", 2) gives 2, 2, 2.
        skin.startImproves.AddRange(new[] { startImprove, startImprove, startImprove });
        return skin;
    }

    // Loads the scene afresh with the PlayerPrefs file given; Start runs with the first frame.
    public static void Load(string playerPrefsPath)
    {
        Engine.Reset();
        // The path is set before Engine.Load runs Build, so every PlayerPrefs read while the scene
        // loads uses this file.
        PlayerPrefs.path = playerPrefsPath;
        Engine.Load(Build);
    }

    static void Build()
    {
        // Screens
        GameObject canvas = Node("Canvas", null);
        GameObject menuScreen = Node("MainMenu", canvas), gameScreen = Node("GameScreen", canvas), endScreen = Node("EndGame", canvas);

        // Most managers share the one GameObject named GameLogic; the two advert classes sit on
        // their own object named AdsManager.
        GameObject managers = new GameObject("GameLogic");
        GameLogic logic = managers.AddComponent<GameLogic>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        FBAnalyticsManager analytics = managers.AddComponent<FBAnalyticsManager>();
        GameManager gameManager = managers.AddComponent<GameManager>();
        AnimController anim = managers.AddComponent<AnimController>();
        GameObject adsObject = new GameObject("AdsManager");
        AdsManager ads = adsObject.AddComponent<AdsManager>();
        store = adsObject.AddComponent<InAppManager>();
        SkinController skins = managers.AddComponent<SkinController>();
        ShopController shop = managers.AddComponent<ShopController>();
        MonstersManager monsters = managers.AddComponent<MonstersManager>();
        MenuInterfaceController menu = managers.AddComponent<MenuInterfaceController>();
        SpawnerDeadZone spawner = managers.AddComponent<SpawnerDeadZone>();
        GameInterfaceController gameInterface = managers.AddComponent<GameInterfaceController>();

        // Order must match GameLogic's INTERFACE_MAIN_MENU, INTERFACE_GAME and INTERFACE_END_GAME,
        // 0 to 2, because showInterface and Program.Show index this array by them.
        logic.objInterfaces = new[] { menuScreen, gameScreen, endScreen };

        // Sound
        sound.sourceBackground = managers.AddComponent<AudioSource>();
        sound.sourceSound = managers.AddComponent<AudioSource>();
        // Program.Sound prints these clip names.
        sound.audioBackGame = new AudioClip { name = "game music" };
        sound.audioBackMenu = new AudioClip { name = "menu music" };
        sound.audioEat = new AudioClip { name = "eat" };
        sound.audioButtonClick = new AudioClip { name = "click" };
        sound.audioMonsterAttack = new[] { new AudioClip { name = "attack" } };
        sound.audioRandMonster = new[] { new AudioClip { name = "roar" } };

        // Adverts
        ads.AdMobBannerIdANDROID = "admob-banner";
        ads.AdMobInterstitialIdANDROID = "admob-interstitial";
        ads.AdMobRewardedIdANDROID = "admob-rewarded";
        ads.UnityAdsIdANDROID = "unity-ads-game";

        // Menu monster
        GameObject monstersNode = Node("Monsters", menuScreen);
        MenuMonsterController menuMonster = Make<MenuMonsterController>("MenuMonster", monstersNode);
        menuMonster.gameObject.tag = "MenuMonster";
        SpriteRenderer[] m = Parts(menuMonster.gameObject);
        menuMonster.sprDamageLeft = m[0]; menuMonster.sprDamageRight = m[1]; menuMonster.sprBody = m[2];
        menuMonster.sprSpeedLeft = m[3]; menuMonster.sprSpeedRight = m[4]; menuMonster.sprTail = m[5];
        // objUIMonster points back at the menu monster's own object.
        menuMonster.objUIMonster = menuMonster.gameObject;
        logic.objMenuMonster = menuMonster.gameObject;
        logic.menuMonsterController = menuMonster;

        // Three skins with start values 0, 2 and 4.
        skins.monsterSkins = new List<MonsterSkin> { Skin("Monster 1", 0), Skin("Monster 2", 2), Skin("Monster 3", 4) };

        // Shop
        Sprite plus = new Sprite("plus"), plusInactive = new Sprite("plus inactive");
        shop.sprButActivePlus = plus;
        shop.sprButInActivePlus = plusInactive;
        shop.txtPlayerLevel = Make<Text>("Level", menuScreen);
        shop.txtPlayerExp = Make<Text>("DNA", menuScreen);
        shop.txtImproDamage = Make<Text>("DamageLevel", menuScreen);
        shop.txtImproHealth = Make<Text>("HealthLevel", menuScreen);
        shop.txtImproSpeed = Make<Text>("SpeedLevel", menuScreen);
        // Each buy button is a node with a Plus image; the same three nodes go to
        // MonstersManager.buttonsBuy in damage, health, speed order.
        GameObject buyDamage = Node("BuyDamage", menuScreen), buyHealth = Node("BuyHealth", menuScreen), buySpeed = Node("BuySpeed", menuScreen);
        shop.imgButDamage = Make<Image>("Plus", buyDamage);
        shop.imgButHealth = Make<Image>("Plus", buyHealth);
        shop.imgButSpeed = Make<Image>("Plus", buySpeed);
        shop.subConfirmMenuBuy = Node("ConfirmMenu", menuScreen);
        shop.subConfirmText = Make<Text>("Question", shop.subConfirmMenuBuy);
        shop.subConfirmCost = Make<Text>("Cost", shop.subConfirmMenuBuy);
        logic.shopController = shop;

        monsters.Monsters = monstersNode;
        monsters.buttonsBuy = new List<GameObject> { buyDamage, buyHealth, buySpeed };
        monsters.LockSecondMonster = Node("LockSecond", menuScreen);
        monsters.LockThirdMonster = Node("LockThird", menuScreen);
        monsters.ButtonPlay = Node("Play", menuScreen);

        // The no-money submenu is kept in a static field too, so the host's nomoney command can
        // close it.
        gameManager.subMenuNoMoney = noMoneyMenu = Node("NoMoneyMenu", menuScreen);
        gameManager.txtNoMoneyCost = Make<Text>("Cost", noMoneyMenu);
        gameManager.btnDoubleDNA = Make<Button>("DoubleDNA", endScreen);

        // Name and sound
        menu.subMenuAgainGame = Node("AgainGameMenu", menuScreen);
        menu.inptInputName = Make<Text>("NameText", menuScreen);
        // The input field draws its text with the menu's NameText.
        logic.txtPlayerNickNameField = Make<InputField>("Name", menuScreen);
        logic.txtPlayerNickNameField.textComponent = menu.inptInputName;
        menu.sprSoundOn = new Sprite("sound on");
        menu.sprSoundOff = new Sprite("sound off");
        menu.imgSoundSpr = Make<Image>("Sound", menuScreen);

        // Game screen
        gameInterface.objTextGameEnd = Node("GameOverText", endScreen);
        gameInterface.trsHPBarUnderPlayer = Make<RectTransform>("HealthBar", gameScreen);
        gameInterface.btnTempSpeed = Make<Button>("SpeedButton", gameScreen);
        shop.txtGameExp = Make<Text>("GameDNA", gameScreen);
        logic.InterfController = gameInterface;

        // Player
        GameObject player = new GameObject("Player") { tag = "Player" };
        PlayerController pl = player.AddComponent<PlayerController>();
        pl.rBody = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>().radius = 1f;
        anim.playerAnimator = player.AddComponent<Animator>();
        // bodyTransform and playerTransform are the same object here.
        pl.bodyTransform = pl.playerTransform = player.transform;
        SpriteRenderer[] p = Parts(player);
        pl.sprDamageLeft = p[0]; pl.sprDamageRight = p[1]; pl.sprBody = p[2];
        pl.sprSpeedLeft = p[3]; pl.sprSpeedRight = p[4]; pl.sprTail = p[5];
        pl.objTmpSpeedAvailable = Make<Image>("SpeedReady", gameScreen);
        pl.objParticleBubbles = Node("Bubbles", player);
        logic.plController = pl;
        logic.SkinController = skins;

        // Death zones
        GameObject zone = new GameObject("DeadZone") { tag = "WarningZone" };
        zone.AddComponent<SpriteRenderer>();
        zone.AddComponent<Animator>();
        zone.AddComponent<Collider2D>().radius = 2f;
        zone.AddComponent<DeadZoneController>();
        spawner.deadZone = zone.AsPrefab();
        spawner.parentTransform = new GameObject("Zones").transform;

        // Food
        for (int i = 0; i < 80; i++)
        {
            GameObject food = new GameObject("Food") { tag = "Food" };
            food.AddComponent<Collider2D>().radius = 0.5f;
            logic.spawnEat(food);
        }

        // A bot, far from the field
        enemy = Make<EnemyController>("Enemy", null);
        enemy.gameObject.tag = "Enemy";
        enemy.transform.position = new Vector3(1000, 1000, 0);
        SpriteRenderer[] e = Parts(enemy.gameObject);
        enemy.sprDamageLeft = e[0]; enemy.sprDamageRight = e[1]; enemy.sprBody = e[2];
        enemy.sprSpeedLeft = e[3]; enemy.sprSpeedRight = e[4]; enemy.sprTail = e[5];
        enemy.trsHealthBar = Make<RectTransform>("HealthBar", enemy.gameObject);
    }
}
