// The two scenes of the game, built in code as the Unity editor's scene files would hold them (host-side).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// Register writes these names into the layer table from slot 8 upward, so Planet becomes layer
    /// 8, CustomizeCannon 9, and so on up to EnemyProjectile at 13. Reordering or inserting an
    /// entry renumbers every later layer, and the collision rules below look layers up by these
    /// names.
    /// </summary>
    static readonly string[] Layers = { "Planet", "CustomizeCannon", "CustomizeCannonCheck", "Enemy", "PlayerProjectile", "EnemyProjectile" };

    /// <summary>
    /// The order of this list sets the order of the customize buttons, the preview turrets and the
    /// store's per-turret helpers. With 23 kinds at eight buttons a page, BuildCustomize makes
    /// Page0 and Page1 with eight buttons each and Page2 with the last seven.
    /// </summary>
    static readonly ETURRET[] Turrets =
    {
        ETURRET.NORMAL_SINGLE, ETURRET.NORMAL_MULTIPLE, ETURRET.DRILL, ETURRET.LASER, ETURRET.SHOVE, ETURRET.SPLASH,
        ETURRET.GUIDED_SINGLE, ETURRET.GUIDED_MULTIPLE, ETURRET.SMITE, ETURRET.CROWDCONTROL, ETURRET.ICEROAD, ETURRET.GRAVITY,
        ETURRET.PASS, ETURRET.Y, ETURRET.PERCENT, ETURRET.AIREXPLOSION, ETURRET.AIRDOT, ETURRET.FLYTRAP,
        ETURRET.ALLKILL, ETURRET.AIRBOMB, ETURRET.MINE, ETURRET.FLAMETHROWER, ETURRET.ROTATELASER,
    };

    /// <summary>
    /// Each name becomes an AudioClip through Kit.Clip. The AudioManager's clips array keeps this
    /// exact order, so clip i is Sounds[i].
    /// </summary>
    static readonly string[] Sounds =
    {
        "boss_eye_close", "boss_eye_open", "boss_laugh", "boss_spawn", "enemy_explosion", "enemy_hit", "mine_alarm",
        "mine_deploy", "mine_explosion", "obj_skill_gravity", "planet_explosion", "planet_hit", "podlaser_deploy",
        "podlaser_laser", "turret_allkill", "turret_cc", "turret_laser_shoot", "turret_missile_shoot", "turret_shockwave",
        "turret_shoot_ghost", "turret_shoot_ice", "turret_venus_chop", "ui_firework", "ui_preview_on", "ui_turret_select2",
        "ui_turret_set", "ui_turret_unselect",
    };

    /// <summary>Registers scene 0 (start) and scene 1 (main), the project's layers and their collision matrix.</summary>
    public static void Register()
    {
        // This is a portrait 1242 by 2208 full screen, the same size BuildMain gives the main
        // canvas. Session turns Screen.width and Screen.height into the touch points of its drags.
        Screen.SetResolution(1242, 2208, true);
        for (int i = 0; i < Layers.Length; i++)
        {
            LayerMask.layerNames[8 + i] = Layers[i];
        }
        // The Planet sorting layer is added only when it is missing, so it is never listed twice.
        if (!SortingLayer.layers.Contains("Planet"))
        {
            SortingLayer.layers.Add("Planet");
        }
        // Player shots skip each other, the planet, enemy shots and Default. Of the named layers,
        // the only one they can still meet is Enemy, because both customize layers are cut off by
        // the loop below.
        Ignore("PlayerProjectile", "PlayerProjectile", "Planet", "EnemyProjectile", "Default");
        // Enemy shots skip each other, enemies and Default, and player shots already skip them. Of
        // the named layers they can only meet Planet, which is what the drill weapons and the mine
        // blast on this layer rely on.
        Ignore("EnemyProjectile", "EnemyProjectile", "Enemy", "Default");
        // Enemies pass through one another and still meet the planet and player shots.
        Ignore("Enemy", "Enemy");
        // This walks all 32 layers. CustomizeCannon ignores every layer except itself, so the
        // customize target only ever meets other CustomizeCannon colliders. CustomizeCannonCheck
        // ignores every layer, itself included.
        for (int i = 0; i < 32; i++)
        {
            if (i != LayerMask.NameToLayer("CustomizeCannon"))
            {
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CustomizeCannon"), i);
            }
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("CustomizeCannonCheck"), i);
        }
        // Program.Start loads scene 0 after this call, and each builder runs when its scene loads.
        Engine.RegisterScene(0, "StartScene", BuildStart);
        Engine.RegisterScene(1, "MainScene", BuildMain);
    }

    /// <summary>
    /// Turns off collisions between one layer and each of the other named layers, in both
    /// directions, by looking every name up in the table filled above.
    /// </summary>
    static void Ignore(string layer, params string[] others)
    {
        foreach (string other in others)
        {
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer), LayerMask.NameToLayer(other));
        }
    }

    /// <summary>
    /// Builds the start scene's managers. UIManager is only created by BuildMain, and Program.Start
    /// keeps running frames until it exists, so the move from this scene to scene 1 happens during
    /// those frames.
    /// </summary>
    static void BuildStart()
    {
        Kit.Node("PlayerInfo").AddComponent<PlayerInfo>();
        Kit.Node("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        GameObject ads = Kit.Node("ADManager");
        // The GoogleAnalyticsV3 component sits on the same object and is handed to the ADManager
        // through its googleAnalytics field, set by name.
        Kit.Set(ads.AddComponent<ADManager>(), "googleAnalytics", ads.AddComponent<GoogleAnalyticsV3>());

        AudioManager audio = Kit.Node("AudioManager").AddComponent<AudioManager>();
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        // Array.ConvertAll keeps the index order, so the clips array lines up one to one with
        // Sounds.
        audio.clips = Array.ConvertAll(Sounds, Kit.Clip);

        BGMManager bgm = Kit.Node("BGMManager").AddComponent<BGMManager>();
        bgm.bgmSource = bgm.gameObject.AddComponent<AudioSource>();
        // The three music tracks are always handed over in this fixed order.
        bgm.tracks = new[] { Kit.Clip("bgm2"), Kit.Clip("chaos"), Kit.Clip("victory") };

        Kit.Node("GoToMainScene").AddComponent<GoToMainScene>();
    }

    static void BuildMain()
    {
        // Session converts world points to touch points through Camera.main, which finds this
        // camera by its MainCamera tag.
        GameObject cam = Kit.Node("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cam.AddComponent<Camera>();
        // An orthographic size of 10 shows 20 world units from the bottom of the screen to the
        // top.
        camera.orthographicSize = 10f;

        GameObject canvas = Kit.Ui("Canvas", null);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1242f, 2208f);
        UIManager ui = canvas.AddComponent<UIManager>();
        GameManager gm = Kit.Node("GameManager").AddComponent<GameManager>();
        Kit.Node("EnemySpawnManager").AddComponent<EnemySpawnManager>();
        // BuildTurrets and BuildEnemies add their pools under this node. BuildPreview then finds
        // the Enemy pool by its child name, so the enemies must be built before the preview.
        GameObject poolRoot = Kit.Node("ObjectPoolManager");
        poolRoot.AddComponent<ObjectPoolManager>();

        Planet planet = BuildPlanet(canvas.transform);
        BuildTurrets(planet, poolRoot.transform);
        BuildEnemies(poolRoot.transform);
        BuildRoundUi(ui, gm, canvas.transform);
        BuildCustomize(ui, planet, camera, canvas.transform);
        // The preview enemy is a copy of the wave enemy's saved template. That template was saved
        // inactive by Pooled.
        BuildPreview(ui, planet, canvas.transform, poolRoot.transform.Find("Enemy").GetComponent<EZObjectPools.EZObjectPool>().Template);
        BuildWallBox(gm);
        BuildBackground();
        GameObject coinEffect = Kit.Prefab("CoinEffect");
        Kit.Sprite(coinEffect, 40);
        Kit.Anim(coinEffect, "CoinEffect");
        coinEffect.AddComponent<CoinEffect>();
        // The coin effect prefab goes to the GameManager rather than into a pool.
        gm.coinEffectSrc = coinEffect;

        // These links are set last, after every part they point to has been built.
        gm.myPlanet = planet;
        Kit.Set(gm, "mainCameraTrans", cam.transform);
        Kit.Set(gm, "planetWeaponTrans", planet.weaponTrans);
        ui.myPlanet = planet;
    }

    static Planet BuildPlanet(Transform canvas)
    {
        GameObject go = Kit.Node("Planet");
        go.tag = "Planet";
        go.layer = LayerMask.NameToLayer("Planet");
        go.transform.localScale = Vector3.one * 3f;
        // The hit circle has a radius of 0.25 before the planet's scale of 3 is applied.
        CircleCollider2D col = Kit.Circle(go, 0.25f);
        Kit.Body(go);
        Planet planet = go.AddComponent<Planet>();
        planet.circleCollider2D = col;
        planet.weaponTrans = Kit.Node("Weapons", go.transform).transform;
        planet.modelObj = Kit.Node("Model", go.transform);
        Kit.Sprite(planet.modelObj);
        planet.exploParticle = Kit.Node("ExploParticle", go.transform);
        planet.exploParticle.SetActive(false);

        planet.hpBarObj = Kit.Ui("HpBar", canvas, 0f, -300f);
        planet.hpBarOrange = Kit.Picture("Orange", planet.hpBarObj.transform);
        planet.hpBarRed = Kit.Picture("Red", planet.hpBarObj.transform);
        planet.myHpText = Kit.Label("HpText", planet.hpBarObj.transform);

        // The moon sits 0.6 local units up on an orbit node that RotateZ turns, so it circles the
        // planet.
        GameObject orbit = Kit.Node("MoonOrbit", go.transform);
        orbit.AddComponent<RotateZ>();
        GameObject moonObj = Kit.Node("Moon", orbit.transform, 0f, 0.6f);
        // On the PlayerProjectile layer, the collision rules above let the moon meet enemies only.
        moonObj.layer = LayerMask.NameToLayer("PlayerProjectile");
        moonObj.tag = "PlayerProjectile";
        Kit.Circle(moonObj, 0.08f);
        Kit.Body(moonObj);
        Moon moon = moonObj.AddComponent<Moon>();
        moon.attack = moonObj.AddComponent<Attack>();
        moon.ModelObj = Kit.Node("Model", moonObj.transform);
        Kit.Sprite(moon.ModelObj);
        moon.TailObj = Kit.Node("Tail", moonObj.transform);
        moon.exploParticleObj = Kit.Node("Explo", moonObj.transform);
        moon.exploParticleObj.SetActive(false);
        planet.myMoon = moon;
        return planet;
    }

    /// <summary>
    /// Builds the round's HUD and the end screens. Session.PlayRound ends a round when resultObj or
    /// firstClearTextObj becomes active, and its back command finds the buttons named BackButton,
    /// so these names and objects must stay as they are.
    /// </summary>
    static void BuildRoundUi(UIManager ui, GameManager gm, Transform canvas)
    {
        GameObject main = Kit.Ui("MainGame", canvas);
        ui.mainGameTrans = main.transform;
        ui.waveText = Kit.Label("WaveText", main.transform);
        ui.mainGameTimeText = Kit.Label("TimeText", main.transform, "00:00.00");
        gm.waveText = Kit.Label("BossBarWaveText", main.transform, "WAVE");
        gm.waveNumText = Kit.Label("BossBarWaveNumText", main.transform, "1");
        GameObject bar = Kit.Ui("BossFollowBar", main.transform);
        gm.bossFollowBar = bar.AddComponent<BossFollowBar>();
        gm.bossFollowBar.topImage = Kit.Picture("Top", bar.transform);
        gm.bossFollowBar.planetRectTrans = (RectTransform)Kit.Ui("PlanetIcon", bar.transform).transform;
        gm.bossFollowBar.hpBottomObj = Kit.Ui("HpBottom", bar.transform);
        gm.bossFollowBar.hpBottomObj.SetActive(false);
        Button pause = Kit.Ui("PauseButton", main.transform).AddComponent<Button>();
        // Session.Pause looks this button up under mainGameTrans by the name PauseButton.
        pause.onClick.AddListener(gm.GamePause);
        // Session.Auto finds this AutoButton with GetComponentInChildren, so only one AutoButton
        // should sit under MainGame.
        Kit.Ui("AutoButton", main.transform).AddComponent<AutoButton>();

        // The blood screen hides itself again after 0.3 seconds and the warning after 2 seconds.
        ui.bloodScreenObj = Overlay("BloodScreen", canvas, 0.3f);
        ui.warningObj = Overlay("WARNING", canvas, 2f);
        ui.warningObj.AddComponent<CanvasGroup>();
        ui.warningObj.AddComponent<BlinkAlphaCanvas>();
        ui.touchBlockObj = Kit.Ui("TouchBlock", canvas);
        ui.touchBlockObj.SetActive(false);

        GameObject result = Kit.Ui("Result", canvas);
        ui.resultObj = result;
        ui.resultTitleText = Kit.Label("Title", result.transform);
        ui.resultScoreText = Kit.Label("Score", result.transform);
        ui.resultWaveText = Kit.Label("Wave", result.transform);
        ui.resultScoreRankText = Kit.Label("ScoreRank", result.transform);
        ui.resultWaveRankText = Kit.Label("WaveRank", result.transform);
        // The back command presses this button after finding it by the name BackButton.
        Button back = Kit.Ui("BackButton", result.transform).AddComponent<Button>();
        back.onClick.AddListener(ui.BackToCustomize);
        result.SetActive(false);

        GameObject firework = Kit.Prefab("Firework");
        Kit.Anim(firework, "Firework");
        firework.AddComponent<AnimOverDestroy>();
        ui.firstClearVictoryObj = Kit.Ui("FirstClearVictory", canvas);
        ui.firstClearVictoryObj.AddComponent<FirstBossClear>().particle = firework;
        ui.firstClearVictoryObj.SetActive(false);
        // Session reads this label's Text to report the first clear.
        ui.firstClearTextObj = Kit.Label("FirstClearText", canvas, "UNIQUE BOSS CLEAR").gameObject;
        // This second BackButton lets the back command leave the first-clear screen as well.
        Kit.Ui("BackButton", ui.firstClearTextObj.transform).AddComponent<Button>().onClick.AddListener(ui.BackToCustomize);
        ui.firstClearTextObj.SetActive(false);

        ui.firstPlayObj = Kit.Ui("FirstPlay", canvas);
        Kit.Anim(ui.firstPlayObj, "ADS");
        ui.firstPlayObj.AddComponent<UniqueBossFirstPlay>();
        ui.firstPlayObj.SetActive(false);
    }

    /// <summary>
    /// Builds a hidden panel with one Image, which AutoInActive turns off again after the given
    /// duration.
    /// </summary>
    static GameObject Overlay(string name, Transform canvas, float duration)
    {
        GameObject go = Kit.Ui(name, canvas);
        Kit.Picture("Image", go.transform);
        go.AddComponent<AutoInActive>().duration = duration;
        go.SetActive(false);
        return go;
    }

    static void BuildCustomize(UIManager ui, Planet planet, Camera camera, Transform canvas)
    {
        GameObject screen = Kit.Ui("Customize", canvas);
        ui.customizeObj = screen;
        ui.tutorialObj = Kit.Label("Tutorial", screen.transform, "Drag a turret onto the planet").gameObject;
        ui.normalPlayButton = Kit.Ui("PlayButton", screen.transform).AddComponent<Button>();
        ui.normalPlayButton.onClick.AddListener(ui.PlayNormal);
        ui.infinityPlayButton = Kit.Ui("InfinityButton", screen.transform).AddComponent<Button>();
        ui.infinityPlayButton.onClick.AddListener(ui.PlayInfinity);

        // On the CustomizeCannon layer this target only meets CustomizeCannon colliders, because
        // of the loop in Register.
        GameObject target = Kit.Node("CustomizeTarget", screen.transform);
        target.layer = LayerMask.NameToLayer("CustomizeCannon");
        Kit.Circle(target, 0.2f);
        Kit.Body(target);
        SpriteRenderer targetRenderer = Kit.Sprite(target);
        CustomizeTargetObj cto = target.AddComponent<CustomizeTargetObj>();

        CannonDragAndDrop drag = screen.AddComponent<CannonDragAndDrop>();
        drag.cto = cto;
        drag.targetSpriteTrans = target.transform;
        drag.targetSpriteRenderer = targetRenderer;
        Image dragImage = Kit.Picture("DragImage", screen.transform);
        // The drag image stays hidden until a drag shows it.
        dragImage.enabled = false;
        drag.targetSpriteTrans2 = (RectTransform)dragImage.transform;
        drag.targetSpriteRenderer2 = dragImage;
        drag.baseSprite = Kit.Blank;
        drag.myPlanet = planet;
        drag.UICamera = camera;
        drag.canvasRectransform = (RectTransform)canvas;

        GameObject scroll = Kit.Ui("Scroll", screen.transform);
        drag.scrollTrans = scroll.transform;
        drag.gridTrans = scroll.transform;
        Transform page = null;
        for (int i = 0; i < Turrets.Length; i++)
        {
            // A new page starts every eight buttons. For example, index 8 opens Page1 and index 22
            // lands on Page2. Index 0 always creates the first page, so page is never null when a
            // button is added.
            if (i % 8 == 0)
            {
                page = Kit.Ui("Page" + i / 8, scroll.transform).transform;
                page.gameObject.AddComponent<ScrollObject>();
            }
            // Each button is named after its turret kind. Session.Place finds the button by
            // myTurretType, not by its name.
            GameObject button = Kit.Ui(Turrets[i].ToString(), page);
            CustomizeBtnCheck check = button.AddComponent<CustomizeBtnCheck>();
            check.myTurretType = Turrets[i];
            check.myIconImg = Kit.Picture("Icon", button.transform);
            check.iconObj = check.myIconImg.gameObject;
            check.lockObj = Kit.Ui("Lock", button.transform);
        }
        BuildStore(screen.transform);
        // The customize screen starts hidden, and the children added after this point are built
        // under an inactive parent. Session.ShowCustomize prints nothing until the game opens the
        // screen.
        screen.SetActive(false);

        GameObject coins = Kit.Ui("Coin", screen.transform);
        Kit.Label("Text", coins.transform);
        coins.AddComponent<Coin>();
        GameObject info = Kit.Ui("PlanetInfo", screen.transform);
        ui.planetInfoUI = info.AddComponent<PlanetInfoUI>();
        // Level is created before MaxHp, so it is the first Text that Session.ShowCustomize finds
        // under PlanetInfo.
        Kit.Set(ui.planetInfoUI, "levelText", Kit.Label("Level", info.transform));
        Kit.Set(ui.planetInfoUI, "subText", Kit.Label("MaxHp", info.transform));
        ui.tutorialObj.AddComponent<Outline>();
        ui.tutorialObj.AddComponent<BlinkColorText>().targetColor = new Color(1f, 1f, 1f, 0.3f);
        dragImage.gameObject.AddComponent<BlinkColorImage>().targetColor = new Color(1f, 1f, 1f, 0.5f);
        target.AddComponent<BlinkColorSprite>().targetColor = new Color(1f, 1f, 1f, 0.5f);
        GameObject redPack = Kit.Ui("RedPackHotTimeIcon", screen.transform);
        RedPackHotTimeIcon icon = redPack.AddComponent<RedPackHotTimeIcon>();
        Kit.Set(icon, "endTime", Kit.Label("EndTime", redPack.transform));
        Kit.Set(icon, "iconTrans", Kit.Ui("Icon", redPack.transform).transform);
        Kit.Set(icon, "iconOutTrans", Kit.Ui("IconOut", redPack.transform).transform);
    }

    /// <summary>The preview panel: one turret of each kind under its weapon point, firing at a preview enemy above it.</summary>
    static void BuildPreview(UIManager ui, Planet planet, Transform canvas, GameObject enemy)
    {
        // The preview starts hidden, two units below the weapon row's own offset.
        GameObject preview = Kit.Node("Preview", canvas, 0f, -6f);
        PreviewManager manager = preview.AddComponent<PreviewManager>();
        manager.weaponTrans = Kit.Node("WeaponTrans", preview.transform, 0f, -2f).transform;
        // The weapon point is scaled by 3, the same as the planet, so the preview turrets look the
        // same size.
        manager.weaponTrans.localScale = Vector3.one * 3f;
        manager.turretList = new List<PlanetObject>();
        foreach (ETURRET turret in Turrets)
        {
            // One copy of each kind is made, in Turrets order. Every kind in Turrets needs a
            // matching prefab on the planet, because TurretSource returns null when there is none.
            manager.turretList.Add(GameObject.Instantiate(TurretSource(planet, turret), manager.weaponTrans).GetComponent<PlanetObject>());
        }
        // The preview enemy stands at EnemyPos, two units above the preview's origin.
        // Session.Preview counts the damage texts that appear while the turret fires at it.
        manager.previewEnemy = GameObject.Instantiate(enemy, Kit.Node("EnemyPos", preview.transform, 0f, 2f).transform).GetComponent<Enemy>();
        manager.previewEnemy.GetComponent<EnemyHealth>().isPreview = true;
        manager.previewInfoBeforeText = Kit.Label("InfoBefore", preview.transform);
        manager.previewInfoText = Kit.Label("Info", preview.transform);
        manager.levelText = Kit.Label("Level", preview.transform);
        preview.SetActive(false);
        ui.previewPanel = preview;
        ui.previewManager = manager;
    }

    /// <summary>The planet's prefab for a turret kind (the *Src field whose turret is of that kind).</summary>
    static GameObject TurretSource(Planet planet, ETURRET turret)
    {
        // Scans Planet's public fields. Null fields fail the pattern, and GameObjects without a
        // PlanetObject are skipped by the null-conditional. The first field whose turret has the
        // asked kind wins, in the order reflection lists the fields. When no field matches, the
        // result is null.
        foreach (System.Reflection.FieldInfo f in typeof(Planet).GetFields())
        {
            if (f.GetValue(planet) is GameObject src && src.GetComponent<PlanetObject>()?.myTurretType == turret)
            {
                return src;
            }
        }
        return null;
    }

    /// <summary>
    /// The key names the package object as Package plus the key, and its flag field as is plus the
    /// key plus Package. For example, Level2 gives PackageLevel2 and isLevel2Package.
    /// Session.Package builds the same names from its argument, 2, 3 or 2_5.
    /// </summary>
    static readonly Dictionary<string, string[]> PackageRows = new Dictionary<string, string[]>
    {
        { "Level2", new[] { "missile", "multiMissile", "freezer", "drill", "venus", "explosion", "damaging", "EMP", "gravity" } },
        { "Level3", new[] { "ghostwave", "energyLaser", "shockwave" } },
        { "Level2_5", new[] { "mine", "flameThrower", "podLaser" } },
    };

    /// <summary>The app store screen: a Get/upgrade helper per turret, the three packages and the red pack popup.</summary>
    static void BuildStore(Transform screen)
    {
        // Every per-turret helper is marked isUpgrade and named Buy plus the kind. Session.Buy
        // tells these apart from the package helpers by that flag.
        GameObject store = Kit.Ui("Store", screen);
        foreach (ETURRET turret in Turrets)
        {
            InAppBuyHelper helper = Kit.Ui("Buy" + turret, store.transform).AddComponent<InAppBuyHelper>();
            helper.myTurretType = turret;
            helper.isUpgrade = true;
            Kit.Set(helper, "levelText", Kit.Label("Level", helper.transform));
        }
        foreach (KeyValuePair<string, string[]> package in PackageRows)
        {
            InAppBuyHelper helper = Kit.Ui("Package" + package.Key, store.transform).AddComponent<InAppBuyHelper>();
            // The flag's field name is built from the key, so a key with no matching field on
            // InAppBuyHelper cannot be set.
            Kit.Set(helper, "is" + package.Key + "Package", true);
            Rows(helper, package.Value);
        }
        RedPackHotTimePopup redPack = Kit.Ui("RedPackHotTimePopup", store.transform).AddComponent<RedPackHotTimePopup>();
        // The red pack popup reuses the Level2_5 rows: mine, flameThrower and podLaser.
        Rows(redPack, PackageRows["Level2_5"]);
        Kit.Set(redPack, "endTime", Kit.Label("EndTime", redPack.transform));
    }

    /// <summary>Each package row: its level and next level texts, its upgrade and get objects.</summary>
    static void Rows(MonoBehaviour helper, string[] rows)
    {
        // For each row name, four fields are set on the helper by name. For example, mine sets
        // mineLevelText, mineNextText, mineUpgrade and mineGet. Session.Texts finds the Get, Level
        // and Next children by these names.
        foreach (string row in rows)
        {
            GameObject go = Kit.Ui(row, helper.transform);
            Kit.Set(helper, row + "LevelText", Kit.Label("Level", go.transform));
            Kit.Set(helper, row + "NextText", Kit.Label("Next", go.transform));
            Kit.Set(helper, row + "Upgrade", Kit.Ui("Upgrade", go.transform));
            Kit.Set(helper, row + "Get", Kit.Ui("Get", go.transform));
        }
    }

    static void BuildBackground()
    {
        GameObject background = Kit.Node("BackGround");
        BackGroundLoop loop = background.AddComponent<BackGroundLoop>();
        loop.obj01 = Kit.Node("BG01", background.transform).transform;
        loop.obj02 = Kit.Node("BG02", background.transform).transform;
        loop.obj03 = Kit.Node("BG03", background.transform).transform;
        // This covers the three BG children made just above. A sorting order of minus 10 keeps
        // them behind the rest.
        foreach (Transform t in background.transform)
        {
            Kit.Sprite(t.gameObject, -10);
        }
    }

    static void BuildWallBox(GameManager gm)
    {
        GameObject box = Kit.Node("WallBox");
        WallBoxPosition walls = box.AddComponent<WallBoxPosition>();
        // The side walls are 1 by 40 and the top and bottom walls are 40 by 1. The false makes
        // them solid, like the charger's circle, so the walls stop things rather than only report
        // them.
        walls.rightWallTrans = Wall("Right", box.transform, 1f, 40f);
        walls.leftWallTrans = Wall("Left", box.transform, 1f, 40f);
        walls.topWallTrans = Wall("Top", box.transform, 40f, 1f);
        walls.bottomWallTrans = Wall("Bottom", box.transform, 40f, 1f);
        gm.wallBox = walls;
    }

    static Transform Wall(string name, Transform box, float width, float height)
    {
        GameObject wall = Kit.Node(name, box);
        Kit.Box(wall, width, height, 0f, false);
        return wall.transform;
    }
}
