using System.Collections;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the initializing and conclusion of a level.
/// </summary>
public class LevelManager : MonoBehaviour {
    //Level conclusion reason.
    public enum LevelConclusion {
        OUT_OF_AMMO,
        PLAYER_DIED,
        ALL_ENEMIES_KILLED
    }

    //Enemies waves spawning control.
    public float enemyShootRange;
    public float enemyAttackRange;
    public float enemyListenRange;

    //Result screens prefrabs.
    public GameObject levelClearScreenPrefab;
    public GameObject levelFailScreenPrefab;

    //Allowed weapons control.
    public int secondaryWeaponIdx = 1;

    //Internal references.
    private FPSPlayer player;
    private PlayerAutoMovement playerMovementController;
    private NPCAutoMovement[] npcMovementControllers;
    private EnemySpawner enemySpawner;
    private AI[] npcAIs; //Includes player, allies & enemies.
    private LevelsInfo levelsInfo;
    private Level currentLevelInfo;
    private WeaponsInfo weaponsInfo;
    private GameUI gameUI;
    private Weapon primaryWeapon; //Equipped primary weapon.
    private Weapon secondaryWeapon; //Equipped secondary weapon.
    private WeaponBehavior primaryWB; //Primary weapon behavior.
    private WeaponBehavior secondaryWB; //Secondary weapon behavior.

    //Level status.
    private int waveCounter;
    private int enemiesKilled;
    private int currentWaveEnemiesKilled;
    private int alliesAlive;
    private bool missionConcluded;
    
    //Event fires when mission is cleared.
    public event System.EventHandler MissionCleared;
    //Event fires when mission is failed.
    public event System.EventHandler MissionFailed;

    //Level rewards.
    private int levelClearCash;
    private int headshotCash;
    //Popups control.
    public string startingInfoHeading = string.Empty;
    public string startingInfoMsg = string.Empty;
    public string gameEndHeading = string.Empty;
    public string gameEndMsg = string.Empty;
    //Background music volume for the level.
    public float inGameBGMusicVolume = 0.2f;

    /// <summary>
    /// Returns information about the current level.
    /// </summary>
    public Level CurrentLevelInfo {
        get {
            return currentLevelInfo;
        }
    }

    /// <summary>
    /// Awake runs before OnEnable on this object, so the weapon behaviors found here exist by the
    /// time OnEnable subscribes to their ammo events.
    /// </summary>
    private void Awake() {
        //Get components.
        player = GameObject.Find("FPS Player").GetComponent<FPSPlayer>();
        playerMovementController = GetComponent<PlayerAutoMovement>();
        // FindObjectsOfType returns only active objects, so only NPCs present when Awake runs are
        // found. Each NPCAutoMovement found counts as one living ally.
        npcMovementControllers = FindObjectsOfType<NPCAutoMovement>();
        enemySpawner = GetComponent<EnemySpawner>();
        // This array is also fixed at Awake. Only these AIs, enemies included, report deaths to
        // this manager.
        npcAIs = FindObjectsOfType<AI>();
        gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        //Set alive allies count.
        alliesAlive = npcMovementControllers.Length;
        //Get Levels info from resources, for this we need to set resource path.
        levelsInfo = Resources.Load("Data/Levels/LevelsInfo") as LevelsInfo;
        //Get weapons info from resources, for this we need to set resource path.
        weaponsInfo = Resources.Load("Data/Weapons/WeaponsInfo") as WeaponsInfo;
        //Get the level info.
        currentLevelInfo = levelsInfo.levels[LevelLoader.Instance.GetLevelIdx()];
        //Get current selected weapon.
        primaryWeapon = weaponsInfo.SelectedWeapon;
        //Get secondary weapon.
        secondaryWeapon = weaponsInfo.SecondaryWeapon;
        //Get weapon behavior for primary weapon.
        primaryWB = GetWeaponBehavior( primaryWeapon.weaponName );
        //Get weapon behavior for secondary weapon.
        secondaryWB = GetWeaponBehavior( secondaryWeapon.weaponName );
    }

    /// <summary>
    /// This relies on the fields set in Awake. A weapon behavior that was not found is simply not
    /// subscribed.
    /// </summary>
    private void OnEnable() {
        //Suscribe to player destination event.
        playerMovementController.PlayerReachedDest += OnPlayerReachedDestination;
        //Suscribe to player death event.
        player.Died += OnPlayerDied;
        //Suscribe to weapon events.
        SubscribeAmmoFinish();
        //Suscribe to NPC death event.
        SubscribeNPCDeath();
        //Suscribe to player headshot event.
        player.HeadshotDelivered += OnHeadshotDelivered;
        //Suscribe to level satus events.
        MissionCleared += OnMissionCleared;
        MissionFailed += OnMissionFailed;
    }

    /// <summary>
    /// During the two-second loading screen, input is off and audio is paused, and the first wave
    /// spawns behind it.
    /// </summary>
    private IEnumerator Start() {
        //Show loading screen.
        LoadingScreenManager.Instance.ShowLoadingScreenFor( 2f );
        //Hide player controller.
        player.InputComponent.enabled = false;
        //Set aim sensitivity.
        SetAimSensi();
        //Setup weapons.
        SetupWeapons();
        //Spawn 1st wave
        enemySpawner.SpawnNextWave(0.5f);

        //Add pause effect.
        AudioListener.pause = true;

        //Wait
        yield return new WaitForSeconds( 2f );

        //Remove pause effect.
        AudioListener.pause = false;
        //Enable player controller.
        player.InputComponent.enabled = true;

        //Lower background music.
        AudioManager.Instance.SetBGMusicVolume( inGameBGMusicVolume );

        //Display start popup.
        if ( !Prefs.Instance.IsStartPopupShown ) {
            // This finishes once the popup is shown, not when it is closed. The code below
            // therefore runs while the time scale is still 0, and the popup's button resumes play.
            // The Prefs flag limits the briefing to the first mission played.
            yield return StartCoroutine(ShowStartingMsgCo(0.5f));
            Prefs.Instance.IsStartPopupShown = true;
        }

        //Select the weapon for gameplay.
        SelectWeapon();

        //Play/move allies.
        AudioManager.Instance.PlayFollowMeSound( 0f );
        playerMovementController.GoToNextDest( 0f );
        MoveNPCsToNextDest( 0f );
    }

    private void OnDisable() {
        //Unsuscribe from player destination event.
        playerMovementController.PlayerReachedDest -= OnPlayerReachedDestination;
        //Unsuscribe from player death event.
        player.Died -= OnPlayerDied;
        //Unsuscribe from weapon events.
        UnsubscribeAmmoFinish();
        //UnSuscribe from NPC death event.
        UnsubscribeNPCDeath();
        //UnSuscribe from player headshot event.
        player.HeadshotDelivered -= OnHeadshotDelivered;
        //Unsuscribe from level satus events.
        MissionCleared -= OnMissionCleared;
        MissionFailed -= OnMissionFailed;
    }

    /// <summary>
    /// Handles player death event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPlayerDied( object sender, System.EventArgs e ) {
        ConcludeMission( false, LevelConclusion.PLAYER_DIED );
    }

    /// <summary>
    /// Handles ammo finishing event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnAmmoFinished( object sender, System.EventArgs e ) {
        // The mission fails on ammo only when both weapons are empty in the magazine and in
        // reserve. A weapon whose behavior was not found never counts as empty. Example: primary
        // at 0/0 with 3 rounds left in the secondary magazine keeps playing.
        bool primaryFinished = false;
        bool secondaryFinished = false;
        //Check primary weapon ammo.
        if ( primaryWB != null ) {
            if ( primaryWB.BulletsLeft <= 0 && primaryWB.Ammo <= 0 ) {
                primaryFinished = true;
            }
        }
        //Check secondary weapon ammo.
        if ( secondaryWB != null ) {
            if ( secondaryWB.BulletsLeft <= 0 && secondaryWB.Ammo <= 0 ) {
                secondaryFinished = true;
            }
        }

        //Check any weapon is left?
        if ( primaryFinished && secondaryFinished ) {
            ConcludeMission( false, LevelConclusion.OUT_OF_AMMO );
        }
    }

    /// <summary>
    /// Called when player/ally reaches a destination.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPlayerReachedDestination( object sender, System.EventArgs e ) {
        //Cease enemies by increasing their attack range.
        if ( enemySpawner.CurrentWave != null ) {
            // This runs on every arrival and applies the inspector ranges to the wave currently
            // spawned. Nothing happens before the first wave exists.
            enemySpawner.CurrentWave.SetWaveAttackRange( enemyShootRange, enemyAttackRange, enemyListenRange, true );

            //Play attack sound.
            if ( alliesAlive > 0 ) {
                // The call is voiced only while at least one ally is alive.
                AudioManager.Instance.PlayAttackSound( 0f );
            }
        }
    }

    /// <summary>
    /// Handles NPC death event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnNPCDied( object sender, System.EventArgs e ) {
        // Faction 2 is handled as an enemy and faction 1 as an ally. Any other faction changes no
        // counter.
        AI npc = ( AI )sender;

        //Its a bad guy, move forward.
        if ( npc.factionNum == 2 ) {
            //Update counters.
            enemiesKilled++;
            // A wave is complete when its kill count equals the size of enemyWaves[waveCounter],
            // so every counted death is taken as belonging to the current wave. Example: waves of
            // 3 and 4 enemies advance after the 3rd kill and clear the mission after 4 more.
            currentWaveEnemiesKilled++;

            //Check level wave status.
            if ( currentWaveEnemiesKilled == enemySpawner.enemyWaves[waveCounter].enemies.Count ) {
                //Check next wave exist.
                if ( waveCounter < enemySpawner.enemyWaves.Count - 1 ) {
                    //Update wave counter.
                    waveCounter++;
                    //Reset wave counter.
                    currentWaveEnemiesKilled = 0;
                    // waveCounter is raised before spawning, so the size check above reads the
                    // newly spawned wave.
                    enemySpawner.SpawnNextWave( 0f );

                    //Play move forward sound.
                    if ( alliesAlive > 0 ) {
                        AudioManager.Instance.PlayMoveOutSound( 1f );
                    }

                    // Move to next dest.
                    playerMovementController.GoToNextDest( 1f );
                    // Player and allies advance one destination per cleared wave, one second after
                    // the wave ends.
                    MoveNPCsToNextDest( 1f );
                } else {
                    //Cease all enemies.
                    ConcludeMission( true, LevelConclusion.ALL_ENEMIES_KILLED );
                }
            }
        }
        //Ally died, update alive.
        else if ( npc.factionNum == 1 ) {
            //Update alive count.
            alliesAlive--;

            //Play killed sound.
            AudioManager.Instance.PlayAllyDieSound( 0f );
        }
    }

    /// <summary>
    /// Called when player delivers a headshot.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnHeadshotDelivered( object sender, System.EventArgs e ) {
        AI npc = (AI)sender;
        if ( npc.factionNum == 2 ) {
            // Only enemy headshots pay. The headshot count shown later is derived back from this
            // total.
            headshotCash += currentLevelInfo.rewardPerHeadshot;
        }
    }

    /// <summary>
    /// Subscribe to NPC death event.
    /// </summary>
    private void SubscribeNPCDeath() {
        if ( npcAIs != null ) {
            //Subscribe to NPCs death event.
            foreach ( AI npc in npcAIs ) {
                npc.Died += OnNPCDied;
            }
        }
    }

    /// <summary>
    /// UnSubscribe from NPC death event.
    /// </summary>
    private void UnsubscribeNPCDeath() {
        if ( npcAIs != null ) {
            //Unsubscribe from NPCs death event.
            foreach ( AI npc in npcAIs ) {
                npc.Died -= OnNPCDied;
            }
        }
    }

    /// <summary>
    /// Subscribe to weapons events.
    /// </summary>
    private void SubscribeAmmoFinish() {
        //Primary weapon.
        if ( primaryWB != null ) {
            primaryWB.AmmoFinished += OnAmmoFinished;
        }

        //Secondary weapon.
        if ( secondaryWB != null ) {
            //Secondary weapon.
            secondaryWB.AmmoFinished += OnAmmoFinished;
        }
    }

    /// <summary>
    /// This mirrors SubscribeAmmoFinish, so the same handlers are removed on disable.
    /// </summary>
    private void UnsubscribeAmmoFinish() {
        if ( primaryWB != null ) {
            primaryWB.AmmoFinished -= OnAmmoFinished;
        }

        if ( secondaryWB != null ) {
            secondaryWB.AmmoFinished -= OnAmmoFinished;
        }
    }

    /// <summary>
    /// Move NPCs to next destination.
    /// </summary>
    /// <param name="delay"></param>
    private void MoveNPCsToNextDest( float delay = 0f ) {
        foreach ( NPCAutoMovement controller in npcMovementControllers ) {
            // Destroyed controllers compare equal to null in Unity and are skipped.
            if ( controller != null ) {
                controller.GoToNextDest( delay );
            }
        }
    }

    /// <summary>
    /// Handles the concluding of mission. Conditions will decide clear or fail.
    /// </summary>
    /// <param name="clear"></param>
    /// <param name="conclusion"></param>
    private void ConcludeMission( bool clear, LevelConclusion conclusion ) {
        //Check it already done.
        if ( missionConcluded ) {
            // Only the first conclusion counts. A later death, empty gun or kill pays nothing and
            // opens no second screen.
            return;
        }

        //Update level status.
        if ( clear ) {
            if ( MissionCleared != null ) {
                // The LevelConclusion value travels as the sender, and OnMissionFailed casts it
                // back, so it must stay the sender.
                MissionCleared( conclusion, new System.EventArgs() );
            }
        } else {
            if ( MissionFailed != null ) {
                MissionFailed( conclusion, new System.EventArgs() );
            }
        }

        //Update flag.
        missionConcluded = true;
    }

    /// <summary>
    /// Handles mission cleared event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMissionCleared( object sender, System.EventArgs e ) {
        //Update overall level clear cash.
        levelClearCash += currentLevelInfo.clearReward;
        //Update overall cash.
        Prefs.Instance.CurrentCash += ( levelClearCash + headshotCash );
        //Launch level clear screen.
        StartCoroutine(LevelClearScreenCo(2f));
    }

    /// <summary>
    /// Handles mission failed event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMissionFailed( object sender, System.EventArgs e ) {
        //Get failed reason.
        LevelConclusion reason = (LevelConclusion)sender;
        // Failures are raised only with PLAYER_DIED or OUT_OF_AMMO. Any other value would show an
        // empty reason with no delay.
        string reasonStr = string.Empty;
        float delay = 0f;
        if ( reason == LevelConclusion.PLAYER_DIED ) {
            reasonStr = "You were killed by the enemies!";
            delay = 2f;
        } else if ( reason == LevelConclusion.OUT_OF_AMMO ) {
            reasonStr = "You ran out of ammo!";
            delay = 2f;
        }

        //Show level fail screen.
        StartCoroutine(LevelFailScreenCo(reasonStr, delay));
    }

    /// <summary>
    /// Creates a level clear screen instance.
    /// </summary>
    private IEnumerator LevelClearScreenCo( float delay ) {
        //Wait.
        yield return new WaitForSeconds( delay );

        //Pause the game.
        Time.timeScale = 0f;

        //Hide the ui.
        gameUI.EnableUI( false );

        //Instantiate new instance of popup.
        GameObject levelClearScreen = Instantiate( levelClearScreenPrefab );
        // The delay above is waited in scaled time, before the pause. After it, the time scale
        // stays 0 while this screen is up.
        LevelClearScreen handler = levelClearScreen.GetComponent<LevelClearScreen>();
        // Cash was already credited in OnMissionCleared, so the earlier total is recovered by
        // subtraction. Example: 1500 now, minus 300 clear and 200 headshots, shows 1000.
        if ( handler != null ) {
            //Set cash.
            handler.SetTotalCashTxt( ( Prefs.Instance.CurrentCash - levelClearCash - headshotCash ).ToString() );

            //Set rewards in UI.
            int headshots = currentLevelInfo.rewardPerHeadshot > 0 ? headshotCash / currentLevelInfo.rewardPerHeadshot : 0;
            // The headshot count divides back by the per-headshot reward, 200 / 50 = 4. It is 0
            // when that reward is 0, avoiding division by zero.
            handler.SetRewards( levelClearCash, headshotCash, headshots, Prefs.Instance.CurrentCash );
        }

        //Update level status.
        LevelLoader.Instance.ClearCurrentLevel();
        LevelLoader.Instance.UnlockNextLevel();

        //Lift background music.
        AudioManager.Instance.SetBGMusicVolume( 1f );

        //Show game end popup, if all are cleared.
        if ( LevelLoader.Instance.LevelsCleared == LevelLoader.Instance.TotalLevels
            && !Prefs.Instance.IsGameEndPopupShown ) {
            // It is shown once, guarded by the Prefs flag, the first time the cleared levels reach
            // the total.
            ShowGameEndMsg();
            Prefs.Instance.IsGameEndPopupShown = true;
        }

        ShowAd();
    }

    /// <summary>
    /// Createa a level fail screen instance.
    /// </summary>
    private IEnumerator LevelFailScreenCo( string reason, float delay ) {
        //Wait
        yield return new WaitForSeconds( delay );

        //Pause the game.
        Time.timeScale = 0f;

        //Hide the ui.
        gameUI.EnableUI( false );

        //Instantiate new instance of popup.
        GameObject screen = Instantiate( levelFailScreenPrefab );
        // The handler is optional. Without LevelFailScreen, the screen appears with no reason
        // text.
        LevelFailScreen levelFailScreen = screen.GetComponent<LevelFailScreen>();
        if ( levelFailScreen != null ) {
            levelFailScreen.SetReasonTxt( reason );
        }

        //Lift background music.
        AudioManager.Instance.SetBGMusicVolume( 1f );

        ShowAd();
    }

    /// <summary>
    /// Shows popup with level briefing.
    /// </summary>
    private void ShowStartingMsg( float delay ) {
        StartCoroutine( ShowStartingMsgCo( delay ) );
    }

    private IEnumerator ShowStartingMsgCo( float delay ) {
        //Wait.
        yield return new WaitForSeconds( delay );

        //Pause game.
        Time.timeScale = 0f;

        // Time stays at 0 until the button is pressed. Only this callback restores it to 1.
        PopupManager.Instance.ShowPopup( startingInfoHeading, startingInfoMsg, "GOT IT", string.Empty, delegate {
            //Btn sound.
            AudioManager.Instance.PlayBtnSound();

            //Close popup.
            PopupManager.Instance.HidePopup();

            //Resume game.
            Time.timeScale = 1f;
        } );
    }

    /// <summary>
    /// Shows congrats popup while game end.
    /// </summary>
    private void ShowGameEndMsg() {
        // The callbacks map in order to the first button, the second button, and a third that only
        // closes the popup.
        PopupManager.Instance.ShowPopup( gameEndHeading, gameEndMsg, "MORE GAMES", "RATE US", delegate {
            //sound.
            AudioManager.Instance.PlayBtnSound();

            //Goto more games.
            AppStoreManager.Instance.OpenMoreGames();

            //Close popup.
            PopupManager.Instance.HidePopup();
        }, delegate {
            AudioManager.Instance.PlayBtnSound();

            //Goto rate page.
            AppStoreManager.Instance.OpenRatingPage();

            //Close popup.
            PopupManager.Instance.HidePopup();
        }, delegate {
            AudioManager.Instance.PlayBtnSound();

            //Close popup.
            PopupManager.Instance.HidePopup();
        } );
    }

    /// <summary>
    /// Shows interstitial chartboost 
    /// </summary>
    private void ShowAd()
    {
        // Chartboost is used when an interstitial is already cached. Otherwise one is cached for
        // the next call, and AdMob shows its interstitial now.
        if(Chartboost.hasInterstitial(CBLocation.LevelComplete) )
        {
            Chartboost.showInterstitial(CBLocation.LevelComplete);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.LevelComplete);
            AdmobManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Gets specified weapon from player resources.
    /// </summary>
    private WeaponBehavior GetWeaponBehavior( string name ) {
        // The GameObject name must match exactly, and the first match wins. The result is null
        // when nothing matches.
        for ( int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; ++i ) {
            GameObject wep = player.PlayerWeaponsComponent.weaponOrder[i];

            //Check for null.
            if ( wep != null ) {
                //Search specified weapon & equip it.
                if ( wep.name == name ) {
                    //Other initializations are done in AmmoCounter script of SelectWeapon script.
                    return wep.GetComponent<WeaponBehavior>();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sets in game aim sensitivity.
    /// </summary>
    private void SetAimSensi() {
        // Sensitivity is assigned before InitSensi so that initialization uses the saved value.
        player.MouseLookComponent.touchSensitivity = Prefs.Instance.AimSensitivity;
        player.MouseLookComponent.InitSensi();
    }

    /// <summary>
    /// Initializes all player weapons.
    /// </summary>
    private void SetupWeapons() {
        //Reset player weapon.
        for ( int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; ++i ) {
            // Every weapon is unequipped first, so only the primary and secondary set up below are
            // available.
            GameObject wep = player.PlayerWeaponsComponent.weaponOrder[i];
            if ( wep != null ) {
                WeaponBehavior wb = wep.GetComponent<WeaponBehavior>();
                if ( wb != null ) {
                    wb.haveWeapon = false;
                }
            }
        }

        //Initialize primary weapon.
        if ( primaryWeapon != null && primaryWB != null ) {
            //Equip primary weapon.
            primaryWB.haveWeapon = true;
            //Set ammo.
            primaryWB.BulletsLeft = primaryWeapon.magazineSize;
            // Magazine size sets the loaded bullets, the clip capacity and the reload amount
            // alike, while Ammo is the reserve. The int cast truncates damage, so 12.9 becomes 12.
            primaryWB.bulletsPerClip = primaryWeapon.magazineSize;
            primaryWB.bulletsToReload = primaryWeapon.magazineSize;
            primaryWB.Ammo = primaryWeapon.ammo;
            //Set damage.
            primaryWB.damage = ( int )primaryWeapon.damage;
            //Set accuracy.
            primaryWB.shotSpread = primaryWeapon.inaccuracy;
        }

        //Initialize secondary weapon.
        if ( secondaryWeapon != null && secondaryWB != null ) {
            //Equip secondary weapon.
            secondaryWB.haveWeapon = true;
            //Set ammo.
            secondaryWB.BulletsLeft = secondaryWeapon.magazineSize;
            // This uses the same mapping as the primary weapon.
            secondaryWB.bulletsPerClip = secondaryWeapon.magazineSize;
            secondaryWB.bulletsToReload = secondaryWeapon.magazineSize;
            secondaryWB.Ammo = secondaryWeapon.ammo;
            //Set damage.
            secondaryWB.damage = ( int )secondaryWeapon.damage;
            //Set accuracy.
            secondaryWB.shotSpread = secondaryWeapon.inaccuracy;
        }
    }

    /// <summary>
    /// Selects the weapon for gameplay.
    /// </summary>
    private void SelectWeapon() {
        //Get selected weapon.
        Weapon sWeapon = weaponsInfo.SelectedWeapon;
        //Get WB.
        WeaponBehavior wb = GetWeaponBehavior( sWeapon.weaponName );
        //Select the weapon.
        if ( wb != null ) {
            // The lookup uses weaponName, as Awake does, which must match the weapon GameObject.
            StartCoroutine( player.PlayerWeaponsComponent.SelectWeapon( wb.weaponNumber, false, false ) );
        }
    }
}
