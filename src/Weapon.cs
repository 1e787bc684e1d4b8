using UnityEngine;

[CreateAssetMenu( fileName = "Weapon", menuName = "Weapons/Weapon", order = 1 )]
public class Weapon : ScriptableObject {
    public Sprite weaponImage;
    public GameObject weaponModel;
    public string weaponName = "New Weapon";
    public int price;
    /// <summary>
    /// Applied as an int, so the fraction is dropped.
    /// </summary>
    public float damage;
    public int ammo;
    public int magazineSize;
    /// <summary>
    /// Lower is more accurate. It becomes the shot spread, and BestAccuracyWeapon picks the
    /// smallest.
    /// </summary>
    public float inaccuracy;
    public bool availableInShop = true;
    //Set this property to true for secondary weapon.
    //Only one secondary weapon is allowed in a mission.
    public bool isSecondary = false;
}

[CreateAssetMenu( fileName = "WeaponsInfo", menuName = "Weapons/WeaponsInfo", order = 2 )]
public class WeaponsInfo : ScriptableObject {
    [SerializeField]
    private Weapon[] weapons;

    /// <summary>
    /// Returns weapons available in shop.
    /// </summary>
    public System.Collections.Generic.List<Weapon> ShopWeapons {
        get {
            // A new list is built on every read, holding only shop weapons sorted by ascending
            // price. List.Sort is unstable, so equal prices may come out in any order.
            System.Collections.Generic.List<Weapon> weps = new System.Collections.Generic.List<Weapon>();
            for ( int i = 0; i < weapons.Length; ++i ) {
                if ( weapons[i].availableInShop ) {
                    weps.Add( weapons[i] );
                }
            }

            //Sort by price.
            weps.Sort((x, y) => x.price.CompareTo(y.price));

            return weps;
        }
    }

    /// <summary>
    /// Returns weapon with which player starts the game. Player can change it in shop/weapons scene.
    /// </summary>
    public Weapon SelectedWeapon {
        get {
            for ( int i = 0; i < weapons.Length; ++i ) {
                // The name must match the one saved in Prefs exactly. The result is null when the
                // saved name matches no weapon.
                if ( weapons[i].weaponName == Prefs.Instance.SelectedWeapon ) {
                    return weapons[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Returns secondary weapon.
    /// </summary>
    public Weapon SecondaryWeapon {
        get {
            for ( int i = 0; i < weapons.Length; ++i ) {
                // The first weapon flagged isSecondary wins and later flags are ignored. The
                // result is null when none is flagged.
                if ( weapons[i].isSecondary ) {
                    return weapons[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Returns weapon with best damage.
    /// </summary>
    public Weapon BestDamageWeapon {
        get {
            // Strict comparisons keep the earliest weapon on ties, here and below. An empty array
            // gives null.
            if ( weapons.Length <= 0 ) { return null; }
            Weapon wep = weapons[0];
            for ( int i = 1; i < weapons.Length; ++i ) {
                if ( weapons[i].damage > wep.damage ) { wep = weapons[i]; }
            }
            return wep;
        }
    }

    /// <summary>
    /// Returns weapon with best ammo.
    /// </summary>
    public Weapon BestAmmoWeapon {
        get {
            if ( weapons.Length <= 0 ) { return null; }
            Weapon wep = weapons[0];
            for ( int i = 1; i < weapons.Length; ++i ) {
                if ( weapons[i].ammo > wep.ammo ) { wep = weapons[i]; }
            }
            return wep;
        }
    }

    /// <summary>
    /// Returns weapon with best magazine size.
    /// </summary>
    public Weapon BestMagazineWeapon {
        get {
            if ( weapons.Length <= 0 ) { return null; }
            Weapon wep = weapons[0];
            for ( int i = 1; i < weapons.Length; ++i ) {
                if ( weapons[i].magazineSize > wep.magazineSize ) { wep = weapons[i]; }
            }
            return wep;
        }
    }

    /// <summary>
    /// Returns weapon with best accuracy.
    /// </summary>
    public Weapon BestAccuracyWeapon {
        get {
            if ( weapons.Length <= 0 ) { return null; }
            Weapon wep = weapons[0];
            for ( int i = 1; i < weapons.Length; ++i ) {
                if ( weapons[i].inaccuracy < wep.inaccuracy ) { wep = weapons[i]; }
            }
            return wep;
        }
    }
}
