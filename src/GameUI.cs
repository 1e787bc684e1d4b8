/*
 * Keeps the in-game HUD in step with the player: a health text and image, and a loaded/reserve
 * ammo counter for the current weapon, each turning red when low. Awake finds the object named
 * "FPS Player" and records the starting text colours. OnEnable subscribes to the player's health
 * event, to the bullets and ammo events of every weapon in weaponOrder, and to weapon switches,
 * and OnDisable removes the same handlers. Start creates the pause screen hidden, and the pause
 * button freezes time and shows it. EnableUI toggles the object, which re-runs the subscribe and
 * unsubscribe pairs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    [SerializeField] GameObject pauseScreenPrefab;

    [SerializeField] Text playerHPTxt;
    [SerializeField] Image playerHPImg;
    [SerializeField] Text ammoTxt;

    FPSPlayer player;
    GameObject pauseScreen;
    PauseScreen pauseScreenHandler;

    /// <summary>
    /// Colours read from the text fields in Awake, put back whenever health or ammo leaves the low
    /// range.
    /// </summary>
    Color hpStartingClr;
    Color ammoStartingClr;

    void Awake ()
    {
        // Looked up by object name, so the scene must already contain an object called "FPS
        // Player" with an FPSPlayer when Awake runs; OnEnable and OnDisable both use this
        // reference.
        player = GameObject.Find("FPS Player").GetComponent<FPSPlayer> ();

        hpStartingClr = playerHPTxt.color;
        ammoStartingClr = ammoTxt.color;
    }

    void OnEnable ()
    {
        player.HealthChanged += OnPlayerHealthChanged;
        SubscribeAmmoChange();
        SubscribeBulletsChange();
        player.PlayerWeaponsComponent.WeaponChanged += OnWeaponSwitched;
    }

    void Start ()
    {
        // Instantiated once, and the handler is kept so the pause button can show it later.
        pauseScreen = Instantiate (pauseScreenPrefab);
        pauseScreenHandler = pauseScreen.GetComponent<PauseScreen> ();

        pauseScreenHandler.SetVisibility (false);
    }

    void OnDisable ()
    {
        player.HealthChanged -= OnPlayerHealthChanged;
        UnsubscribeAmmoChange ();
        UnsubscribeBulletsChange ();
        player.PlayerWeaponsComponent.WeaponChanged -= OnWeaponSwitched;
    }

    public void PauseBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        // A time scale of zero halts scaled-time updates; LevelSelection's Start sets it back to
        // 1.
        Time.timeScale = 0;

        pauseScreenHandler.SetVisibility (true);
    }

    public void EnableUI (bool enable)
    {
        gameObject.SetActive (enable);
    }

    public void SetAmmoTxt (string txt)
    {
        ammoTxt.text = txt;
    }

    public void SetAmmoColor (Color clr)
    {
        ammoTxt.color = clr;
    }

    public void SetHPColor (Color clr)
    {
        playerHPTxt.color = clr;
        playerHPImg.color = clr;
    }

    // Event Handlers
    void OnPlayerHealthChanged (object sender, EventArgs e)
    {
        // Hit points are floored and then clamped at zero, so 19.7 shows as 19 and turns red,
        // while -3.2 floors to -4 and shows as 0.
        var hp = Mathf.FloorToInt(player.HitPoints);

        if (hp < 0) hp = 0;

        playerHPTxt.text = hp.ToString();

        if (hp < 20)
        {
            SetHPColor (Color.red);
        }
        else
        {
            SetHPColor (hpStartingClr);
        }

    }

    void OnWeaponSwitched (object sender, EventArgs e)
    {
        // The sender is the index of the new weapon in weaponOrder, not the weapon object, so it
        // is unboxed to int and used as the index.
        var weaponID = (int)sender;

        var newWeapon = player.PlayerWeaponsComponent.weaponOrder[weaponID].GetComponent<WeaponBehavior>();

        // Unarmed slots leave the previous ammo text and colour unchanged.
        if (newWeapon != null && !newWeapon.unarmed)
        {
            UpdateAmmo (newWeapon.BulletsLeft, newWeapon.Ammo, newWeapon.bulletsPerClip);
        }
    }

    void OnBulletsChanged (object sender, EventArgs e)
    {
        // BulletsChanged and AmmoChanged are handled the same way; both redraw from the weapon's
        // full current counts.
        var wb = (WeaponBehavior)sender;

        if (wb != null && !wb.unarmed)
        {
            UpdateAmmo (wb.BulletsLeft, wb.Ammo, wb.bulletsPerClip);
        }
    }

    void OnAmmoChanged (object sender, EventArgs e)
    {
        var wb = (WeaponBehavior)sender;

        if (wb != null && !wb.unarmed)
        {
            UpdateAmmo (wb.BulletsLeft, wb.Ammo, wb.bulletsPerClip);
        }
    }

    void UpdateAmmo (int bullets, int ammo, int lowThreshold)
    {
        // Shows loaded over reserve, so 12 bullets and 36 ammo gives "12/36".
        string txt = string.Empty + bullets + "/" + ammo;
        SetAmmoTxt (txt);

        // Red once the combined count drops to the clip size or below: with bulletsPerClip 30, 10
        // loaded plus 20 reserve turns red, while 10 plus 21 does not.
        if (ammo + bullets <= lowThreshold)
        {
            SetAmmoColor (Color.red);
        }
        else
        {
            SetAmmoColor (ammoStartingClr);
        }
    }
    
    void SubscribeBulletsChange ()
    {
        // Null slots in weaponOrder are skipped, and every other slot must carry a WeaponBehavior.
        // The unsubscribe loops walk the same array, so handlers come off the same weapons they
        // were added to.
        for (int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; i ++)
        {
            var weapon = player.PlayerWeaponsComponent.weaponOrder[i];

            if (weapon != null)
            {
                var wpn = weapon.GetComponent<WeaponBehavior> ();

                wpn.BulletsChanged += OnBulletsChanged;
            }
        }
    }
    
    void UnsubscribeBulletsChange ()
    {
        for (int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; i ++)
        {
            var weapon = player.PlayerWeaponsComponent.weaponOrder[i];

            if (weapon != null)
            {
                var wpn = weapon.GetComponent<WeaponBehavior>();

                wpn.BulletsChanged -= OnBulletsChanged;
            }
        }
    }
    
    void SubscribeAmmoChange ()
    {
        for (int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; i ++)
        {
            var weapon = player.PlayerWeaponsComponent.weaponOrder[i];

            if (weapon != null)
            {
                var wpn = weapon.GetComponent<WeaponBehavior>();
    
                wpn.AmmoChanged += OnAmmoChanged;
            }
        }
    }
    
    void UnsubscribeAmmoChange ()
    {
        for (int i = 0; i < player.PlayerWeaponsComponent.weaponOrder.Length; i ++)
        {
            var weapon = player.PlayerWeaponsComponent.weaponOrder[i];

            if (weapon != null)
            {
                var wpn = weapon.GetComponent<WeaponBehavior>();
    
                wpn.AmmoChanged -= OnAmmoChanged;
            }
        }
    }
}
