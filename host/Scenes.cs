// The scenes as their scene files would hold them: objects, components, inspector values, button
// wiring and prefabs. Each builder runs when SceneManager loads its scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host {
    public static class Scenes {
        public static void Register() {
            Engine.RegisterScene("MainMenu", MainMenuScene);
            Engine.RegisterScene("LevelSelection", LevelSelectionScene);
            Engine.RegisterScene("WeaponSelection", WeaponSelectionScene);
            // Every level scene, Level1 to LevelN, comes from the same builder. N is the length of
            // the LevelsInfo asset.
            int levels = ((LevelsInfo)Resources.Load("Data/Levels/LevelsInfo")).levels.Length;
            for (int i = 1; i <= levels; i++) Engine.RegisterScene("Level" + i, LevelScene);
        }

        static void MainMenuScene() {
            GameObject managers = Obj("Managers");
            // Prefs is added ahead of AudioManager, whose Awake reads Prefs.Instance.
            Add<Prefs>(managers, ("defaultWeapon", "Carbine"), ("defaultSensi", 1f));
            Add<AudioManager>(managers, ("musicSource", Add<AudioSource>(managers)), ("soundSource", Add<AudioSource>(managers)),
                ("bgMusicClip", Asset<AudioClip>("menu_music")), ("btnClip", Asset<AudioClip>("button_click")),
                ("followMeClip", Asset<AudioClip>("follow_me")), ("attackClip", Asset<AudioClip>("attack")),
                ("moveOutClip", Asset<AudioClip>("move_out")), ("allyDieClip", Asset<AudioClip>("man_down")));
            Add<LevelLoader>(managers);
            // The popup and the loading screen start inactive under Managers, so they stay or go
            // with that object.
            GameObject popup = Obj("Popup", managers.transform, active: false);
            Text heading = Label(popup.transform, "Heading"), message = Label(popup.transform, "Message");
            Button b1 = Btn(popup.transform, "Button1"), b2 = Btn(popup.transform, "Button2");
            Add<PopupManager>(managers, ("popup", popup), ("headingTxt", heading), ("msgTxt", message), ("btn1", b1), ("btn1Txt", Label(b1.transform, "Label")),
                ("btn2", b2), ("btn2Txt", Label(b2.transform, "Label")), ("closeBtn", Btn(popup.transform, "Close")));
            GameObject loading = Obj("LoadingScreen", managers.transform, active: false);
            Label(loading.transform, "Title", "LOADING...");
            Add<LoadingScreenManager>(managers, ("loadingScreen", Add<LoadingScreen>(loading, ("tipsTxt", Label(loading.transform, "Tip")))),
                ("tips", new[] { "Aim for the head: headshots pay extra.", "Stronger weapons wait in the shop.", "Your squad moves on when a wave falls." }));
            Add<AdmobManager>(managers, ("interstitialAdUnitId", "interstitial-level-end"));
            Add<AppStoreManager>(managers, ("moreGamesUrl", "https://store.example.com/developer"), ("ratingPageUrl", "https://store.example.com/game/reviews"));
            Add<ShareManager>(managers, ("gameUrl", "https://store.example.com/game"));

            GameObject menu = Obj("MainMenu");
            // Loading MainMenu again builds a second Managers. AudioManager and AppStoreManager
            // each destroy a duplicate's whole object, children included.
            MainMenu mainMenu = Add<MainMenu>(menu, ("exitHeading", "EXIT"), ("exitMsg", "Do you really want to quit?"), ("settingsPrefab", SettingsPrefab()));
            Buttons(menu.transform, mainMenu, "Play", "Settings", "MoreGames", "RateUs", "Share");
        }

        static GameObject SettingsPrefab() {
            GameObject root = Obj("SettingsDialog");
            Settings settings = Add<Settings>(root, ("minSensi", 0.5f), ("maxSensi", 5f));
            Label(root.transform, "Title", "SETTINGS");
            foreach (Button button in Buttons(root.transform, settings, "MusicOn", "MusicOff", "SoundOn", "SoundOff"))
                Set(settings, char.ToLower(button.name[0]) + button.name.Substring(1) + "Btn", button);
            Slider slider = Add<Slider>(Obj("AimSensitivity", root.transform));
            // The listener is named by a string, so Settings must keep a method called exactly
            // AimSensiSlider_OnValueChanged.
            slider.onValueChanged.AddPersistentListener(settings, "AimSensiSlider_OnValueChanged");
            Set(settings, "aimSensiSlider", slider);
            Set(settings, "doneBtn", Btn(root.transform, "Done"));
            return Engine.MakePrefab(root);
        }

        static void LevelSelectionScene() {
            GameObject root = Obj("LevelSelection");
            LevelSelection selection = Add<LevelSelection>(root);
            GameObject list = Obj("Levels", root.transform);
            // This must read the same asset as Register, or a button could lead to a scene that
            // was never registered.
            int levels = ((LevelsInfo)Resources.Load("Data/Levels/LevelsInfo")).levels.Length;
            var bgs = new Image[levels];
            var numbers = new Text[levels];
            for (int i = 0; i < levels; i++) {
                // The name counts from 1 and the argument from 0: button "Level3" passes 2.
                Button level = Btn(list.transform, "Level" + (i + 1), selection, "Level_OnClick", i);
                bgs[i] = Add<Image>(level.gameObject);
                numbers[i] = Label(level.transform, "Number", (i + 1).ToString());
            }
            Set(selection, "cashTxt", Label(root.transform, "Cash"));
            Set(selection, "levelsScrollRect", Add<ScrollRect>(list));
            Set(selection, "levelBGImgs", bgs);
            Set(selection, "levelNumberTxts", numbers);
            Set(selection, "normalLvlBG", Asset<Sprite>("level_normal"));
            Set(selection, "selectedLvlBG", Asset<Sprite>("level_selected"));
            Set(selection, "lockedLvlBG", Asset<Sprite>("level_locked"));
            Set(selection, "completionRewardTxt", Label(root.transform, "ClearReward"));
            Set(selection, "headshotRewardTxt", Label(root.transform, "HeadshotReward"));
            Set(selection, "levelLockedHeading", "LOCKED");
            Set(selection, "levelLockedMsg", "Clear the levels before this one to unlock it.");
            Set(selection, "weaponWarningHeading", "WEAK WEAPON");
            Set(selection, "weaponWarningMsg", "This level calls for a stronger weapon. Visit the shop?");
            Buttons(root.transform, selection, "Start", "Weapons", "Back");
        }

        static void WeaponSelectionScene() {
            GameObject root = Obj("WeaponSelection");
            WeaponSelection shop = Add<WeaponSelection>(root, ("weaponBtnBGOpacity", 0.5f));
            Set(shop, "cashTxt", Label(root.transform, "Cash"));
            List<Weapon> weapons = ((WeaponsInfo)Resources.Load("Data/Weapons/WeaponsInfo")).ShopWeapons;
            var bgs = new Image[weapons.Count];
            var pictures = new Image[weapons.Count];
            var marks = new Image[weapons.Count];
            for (int i = 0; i < weapons.Count; i++) {
                // Buttons are named by weaponName, so typing a weapon's name presses its button.
                // With two equal names, the last one wins.
                Button button = Btn(root.transform, weapons[i].weaponName, shop, "WeaponBtn_OnClick", weapons[i]);
                bgs[i] = Add<Image>(button.gameObject);
                pictures[i] = Img(button.transform, "Picture");
                marks[i] = Img(button.transform, "Equipped", Asset<Sprite>("equipped_mark"));
            }
            Set(shop, "weaponBtnBGs", bgs);
            Set(shop, "weaponBtnImgs", pictures);
            Set(shop, "weaponsEquipImgs", marks);
            GameObject presenter = Obj("WeaponsPresenter", root.transform);
            Add<WeaponPresenter>(presenter);
            Set(shop, "weaponsPresenter", presenter);
            Set(shop, "weaponName", Label(root.transform, "WeaponName"));
            // "damage" sets field "damageBar" on an object named "Damage". "magazineSize" gives
            // "magazineSizeBar" and "MagazineSize".
            foreach (string bar in new[] { "damage", "ammo", "magazineSize", "accuracy" })
                Set(shop, bar + "Bar", Img(root.transform, char.ToUpper(bar[0]) + bar.Substring(1), Asset<Sprite>("bar")));
            Set(shop, "weaponPriceTxt", Label(Obj("PricePanel", root.transform).transform, "Price"));
            Set(shop, "buyWeaponBtn", Btn(root.transform, "Buy", shop, "BuyWeaponBtn_OnClick"));
            Set(shop, "equipBtn", Btn(root.transform, "Equip", shop, "EquipBtn_OnClick"));
            Set(shop, "noCashHeading", "NOT ENOUGH CASH");
            Set(shop, "noCashMsg", "Clear more levels to earn cash.");
            Buttons(root.transform, shop, "Back");
        }

        /// <summary>
        /// Enemies are numbered across waves. Wave w (from 0), slot e is Enemy(3w+e+1), so wave 2,
        /// slot 3 is Enemy6.
        /// </summary>
        const int Waves = 2, EnemiesPerWave = 3;

        static void LevelScene() {
            // The box is centred 0.5 below zero and 1 thick, so its top lies at y = 0. It spans x
            // from -200 to 200 and z from -100 to 300. It is solid, so raycasts stop on it.
            Add<Collider>(Obj("Ground", null, new Vector3(0, -0.5f, 100)), ("size", new Vector3(400, 1, 400)));

            // The player, its look and its weapons; a weapon object is named as its weapon.
            GameObject playerObj = Obj("FPS Player");
            // The Rigidbody is what lets physics move the player and send it OnTriggerEnter at the
            // waypoints.
            Add<Rigidbody>(playerObj);
            GameObject cam = Obj("Main Camera", playerObj.transform, new Vector3(0, 1.6f, 0));
            Add<Camera>(cam);
            string[] weaponNames = { "Unarmed", "Pistol", "Carbine", "Rifle", "Machinegun" };
            var weapons = new GameObject[weaponNames.Length];
            for (int i = 0; i < weapons.Length; i++) {
                weapons[i] = Obj(weaponNames[i], cam.transform);
                // The array index is the weaponNumber. Only Unarmed, at index 0, is owned from the
                // start.
                Add<WeaponBehavior>(weapons[i], ("weaponNumber", i), ("unarmed", i == 0), ("haveWeapon", i == 0));
            }
            Add<FPSPlayer>(playerObj, ("PlayerWeaponsComponent", Add<PlayerWeapons>(playerObj, ("weaponOrder", weapons))),
                ("InputComponent", Add<InputControl>(playerObj)), ("MouseLookComponent", Add<SmoothMouseLook>(cam)),
                ("FPSWalkerComponent", Add<FPSRigidBodyWalker>(playerObj)));

            // The route: per wave a point to pass and a point to stop at.
            GameObject route = Obj("PlayerWaypoints");
            WaypointGroup group = Add<WaypointGroup>(route);
            for (int w = 0; w < Waves; w++) {
                // Wave w (from 0) passes at z = 20w+10, alternating x = 4 and x = -4, and stops at
                // z = 20w+20: z = 10, 20, 30, 40.
                Point(route, "Pass" + (w + 1), new Vector3(w % 2 == 0 ? 4 : -4, 0, 20 * w + 10), Waypoint.WaypointType.CONTINUE);
                Point(route, "Stop" + (w + 1), new Vector3(0, 0, 20 * w + 20), Waypoint.WaypointType.STOP);
            }

            GameObject allyBody = DeadBody("AllyDeadBody", false);
            // Faction 1 is what the screen lists as allies.
            foreach (var (name, offset) in new[] { ("Ally1", new Vector2(-2, -1)), ("Ally2", new Vector2(2, -1)) }) {
                GameObject ally = Obj(name);
                Add<AI>(ally, ("factionNum", 1), ("shootRange", 30f), ("attackRange", 30f), ("listenRange", 30f), ("pickNextDestDist", 0.5f),
                    ("runSpeed", 8f), ("deadBodyPrefab", allyBody));
                Add<NPCAutoMovement>(ally, ("waypointGroup", group), ("distanceFromPlayer", offset));
            }

            // Every wave stands in the scene from the start, a little beyond its stop.
            GameObject enemyBody = DeadBody("EnemyDeadBody", true);
            var waves = new List<EnemyWave>();
            for (int w = 0; w < Waves; w++) {
                var wave = new EnemyWave { enemies = new List<AI>() };
                for (int e = 0; e < EnemiesPerWave; e++)
                    wave.enemies.Add(Add<AI>(Obj("Enemy" + (w * EnemiesPerWave + e + 1), null, new Vector3(4 * e - 4, 0, 20 * w + 32)),
                        ("factionNum", 2), ("damage", 8f), ("deadBodyPrefab", enemyBody)));
                waves.Add(wave);
            }

            GameObject manager = Obj("LevelManager");
            Add<LevelManager>(manager, ("enemyShootRange", 30f), ("enemyAttackRange", 30f), ("enemyListenRange", 30f),
                ("levelClearScreenPrefab", ClearScreenPrefab()), ("levelFailScreenPrefab", FailScreenPrefab()),
                ("startingInfoHeading", "MISSION BRIEFING"), ("startingInfoMsg", "Follow your squad and clear every wave of enemies."),
                ("gameEndHeading", "CONGRATULATIONS"), ("gameEndMsg", "You have cleared every level!"));
            Add<PlayerAutoMovement>(manager);
            Add<EnemySpawner>(manager, ("enemyWaves", waves));

            GameObject ui = Obj("GameUI");
            GameUI gameUI = Add<GameUI>(ui, ("pauseScreenPrefab", PauseScreenPrefab()), ("playerHPTxt", Label(ui.transform, "Health", "100")),
                ("playerHPImg", Img(ui.transform, "HealthIcon", Asset<Sprite>("health"))), ("ammoTxt", Label(ui.transform, "Ammo")));
            Buttons(ui.transform, gameUI, "Pause");

            // The battlefield around the route.
            GameObject explosion = Obj("Explosion");
            Add<Light>(explosion, ("intensity", 4f));
            Add<FlashLight>(explosion);
            // Five explosion copies are made up front, shared by both launchers.
            ObjectPooler pool = Add<ObjectPooler>(Obj("ExplosionsPool"), ("objectPrefab", Engine.MakePrefab(explosion)), ("poolSize", 5));
            Add<WarExplosionsManager>(Obj("WarExplosions"), ("totalLaunchers", 2), ("explosionMinInterval", 3f), ("explosionMaxInterval", 6f),
                ("minExplosionDistFromPlayer", 15f), ("maxExplosionDistFromPlayer", 60f), ("minExplosionScale", 0.5f), ("maxExplosionScale", 2f),
                ("shakeDuration", 0.5f), ("maxShakeAmount", 5f), ("minShakeDistance", 30f),
                ("explosionSounds", new[] { Asset<AudioClip>("explosion_near"), Asset<AudioClip>("explosion_far") }),
                ("explosionsPooler", pool));
            GameObject plane = Obj("Plane");
            Add<Rigidbody>(plane);
            Add<AirPlane>(plane, ("planeVelocity", 40f), ("turn", 3f), ("targetDistanceThresh", 20f),
                ("trailParticle", Add<ParticleSystem>(Obj("Trail", plane.transform))),
                ("randomTrailColors", new[] { Color.white, new Color(0.8f, 0.8f, 0.8f), new Color(1f, 0.9f, 0.7f) }));
            // The spawn box spans x from -200 to 200, y from 100 to 140 and z from -100 to 300,
            // the same area as the ground.
            Add<AirForceManager>(Obj("AirForce"), ("planePrefab", Engine.MakePrefab(plane)), ("minPlanes", 1), ("maxPlanes", 3),
                ("spawnAreaCenter", new Vector3(0, 120, 100)), ("spawnAreaSize", new Vector3(400, 40, 400)), ("debug", false));
            GameObject vehicleRoute = Obj("VehicleRoute");
            // The truck loops around a rectangle 60 wide and 80 long, well clear of the route's x
            // range of -4 to 4.
            foreach (Vector3 p in new[] { new Vector3(30, 0, 0), new Vector3(30, 0, 80), new Vector3(-30, 0, 80), new Vector3(-30, 0, 0) })
                Obj("Corner", vehicleRoute.transform, p);
            Add<FollowWaypoints>(Obj("Truck"), ("waypointGroup", Add<WaypointGroup>(vehicleRoute)), ("speed", 6f));
            Add<FPSDisplay>(Obj("FPSDisplay"));
        }

        static void Point(GameObject route, string name, Vector3 position, Waypoint.WaypointType type) {
            GameObject point = Obj(name, route.transform, position);
            Add<Waypoint>(point, ("pointType", type));
            // The trigger is 3 by 4 by 3, centred on the point, so it covers y from -2 to 2. The
            // player's origin must fall inside it for the waypoint to fire.
            Add<Collider>(point, ("isTrigger", true), ("size", new Vector3(3, 4, 3)));
        }

        static GameObject DeadBody(string name, bool headshotClip) {
            GameObject body = Obj(name);
            var death = Asset<AnimationClip>("death");
            // Allies get no headshot clip, so their handler receives null for headshotDeathAnim.
            var headshot = headshotClip ? Asset<AnimationClip>("headshot_death") : null;
            Add<Animation>(body, ("clips", headshotClip ? new[] { death, headshot } : new[] { death }));
            Add<DeadBodyAnimHandler>(body, ("simpleDeathAnim", death), ("headshotDeathAnim", headshot));
            return Engine.MakePrefab(body);
        }

        static GameObject PauseScreenPrefab() {
            GameObject root = Obj("PauseScreen");
            PauseScreen pause = Add<PauseScreen>(root);
            Label(root.transform, "Title", "PAUSED");
            Buttons(root.transform, pause, "Resume", "Restart", "Home");
            return Engine.MakePrefab(root);
        }

        static GameObject ClearScreenPrefab() {
            GameObject root = Obj("LevelClearScreen");
            LevelClearScreen screen = Add<LevelClearScreen>(root);
            Label(root.transform, "Title", "MISSION COMPLETE");
            Set(screen, "completionCashTxt", Label(root.transform, "CompletionCash", "0"));
            Set(screen, "headshotsTxt", Label(root.transform, "Headshots"));
            Set(screen, "headshotsCashTxt", Label(root.transform, "HeadshotsCash", "0"));
            Set(screen, "totalCashTxt", Label(root.transform, "TotalCash"));
            Buttons(root.transform, screen, "Home", "Retry", "Next");
            return Engine.MakePrefab(root);
        }

        static GameObject FailScreenPrefab() {
            GameObject root = Obj("LevelFailScreen");
            LevelFailScreen screen = Add<LevelFailScreen>(root);
            Label(root.transform, "Title", "MISSION FAILED");
            Set(screen, "reasonTxt", Label(root.transform, "Reason"));
            // Each outcome sets two fields, such as "videoNotRdyHeading" and "videoNotRdyMsg". All
            // four headings read "VIDEO".
            foreach (var (field, text) in new[] { ("videoNotRdy", "No video is ready. Try again later."), ("videoSkipped", "Watch the whole video to skip the level."),
                ("videoError", "The video could not be shown."), ("videoCompleted", "Level skipped! The next level is unlocked.") }) {
                Set(screen, field + "Heading", "VIDEO");
                Set(screen, field + "Msg", text);
            }
            Buttons(root.transform, screen, "Home", "Retry", "Skip");
            return Engine.MakePrefab(root);
        }
    }
}
