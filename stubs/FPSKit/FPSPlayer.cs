// Stand-in for the shooter kit's FPSPlayer: the player's health, its shot and the triggers it enters.
using System;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float HitPoints = 100f;
    public PlayerWeapons PlayerWeaponsComponent;
    public InputControl InputComponent;
    public SmoothMouseLook MouseLookComponent;
    public FPSRigidBodyWalker FPSWalkerComponent;
    public bool zoomed;
    public bool crosshairEnabled = true;

    public event EventHandler HealthChanged;
    public event EventHandler Died;
    // Sender: the AI hit.
    public event EventHandler HeadshotDelivered;
    // Sender: the Collider entered.
    public event EventHandler Collided;

    void OnTriggerEnter (Collider other)
    {
        Collided?.Invoke (other, EventArgs.Empty);
    }

    public void ApplyDamage (float amount)
    {
        if (HitPoints <= 0) return;

        HitPoints -= amount;
        HealthChanged?.Invoke (this, EventArgs.Empty);
        if (HitPoints <= 0) Died?.Invoke (this, EventArgs.Empty);
    }

    // The player's shot (the host's fire command); a null target is a miss.
    public void Fire (AI target, bool headshot)
    {
        var order = PlayerWeaponsComponent.weaponOrder;
        var weapon = order[PlayerWeaponsComponent.currentWeapon].GetComponent<WeaponBehavior> ();
        if (HitPoints <= 0 || !InputComponent.enabled || InputComponent.fireLocked
            || !weapon.haveWeapon || weapon.unarmed || weapon.BulletsLeft <= 0) return;

        weapon.SpendBullet ();
        if (target != null && target.hitPoints > 0)
        {
            // Raised before the kill, so a level's last kill by headshot is still paid.
            if (headshot) HeadshotDelivered?.Invoke (target, EventArgs.Empty);
            target.ApplyDamage (weapon.damage, headshot);
        }
        if (weapon.BulletsLeft > 0 || weapon.Reload ()) return;

        // Magazine and reserve empty: draw the next weapon that still has rounds.
        for (int i = 1; i < order.Length; i++)
        {
            int n = (PlayerWeaponsComponent.currentWeapon + i) % order.Length;
            var next = order[n].GetComponent<WeaponBehavior> ();
            if (next.haveWeapon && !next.unarmed && next.BulletsLeft + next.Ammo > 0)
            {
                StartCoroutine (PlayerWeaponsComponent.SelectWeapon (n, false, false));
                return;
            }
        }
    }
}
