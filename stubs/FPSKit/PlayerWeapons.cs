// Stand-in for the shooter kit's PlayerWeapons: the player's weapons and which one is drawn.
using System;
using System.Collections;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int currentWeapon;

    // Sender: the drawn weapon's index in weaponOrder, boxed.
    public event EventHandler WeaponChanged;

    // The two flags the callers pass are not used by the stand-in.
    public IEnumerator SelectWeapon (int weaponNumber, bool unusedFlag1, bool unusedFlag2)
    {
        for (int i = 0; i < weaponOrder.Length; i++)
        {
            weaponOrder[i].SetActive (i == weaponNumber);
        }
        currentWeapon = weaponNumber;
        WeaponChanged?.Invoke (weaponNumber, EventArgs.Empty);
        yield break;
    }
}
