// Stand-in for the shooter kit's WeaponBehavior: one weapon's magazine, reserve and damage.
using System;
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
    public int weaponNumber;
    public bool unarmed;
    public bool haveWeapon;
    public int BulletsLeft;
    public int Ammo;
    public int bulletsPerClip;
    public int bulletsToReload;
    public int damage;
    public float shotSpread;

    public event EventHandler BulletsChanged;
    public event EventHandler AmmoChanged;
    public event EventHandler AmmoFinished;

    public void SpendBullet ()
    {
        BulletsLeft--;
        BulletsChanged?.Invoke (this, EventArgs.Empty);
    }

    // Refills the magazine from the reserve; with the reserve empty, raises AmmoFinished and
    // returns false.
    public bool Reload ()
    {
        if (Ammo <= 0)
        {
            AmmoFinished?.Invoke (this, EventArgs.Empty);
            return false;
        }
        BulletsLeft = Mathf.Min (bulletsToReload, Ammo);
        Ammo -= BulletsLeft;
        AmmoChanged?.Invoke (this, EventArgs.Empty);
        BulletsChanged?.Invoke (this, EventArgs.Empty);
        return true;
    }
}
