/*
 * Walks the weapon shop from level selection: the default Carbine shows as equipped, choosing
 * another weapon turns the presenter and shows its model and stats, buying with exactly enough
 * cash spends it and saves ownership, equipping saves the choice, and too little cash is refused.
 * A second test offers a default weapon saved as not owned for sale.
 */
using UnityEngine;
using Xunit;

public class ShopTests {
    [Fact]
    public void ShopShowsTheWeaponsBuysWithExactCashRefusesTooLittleAndEquips() {
        using var play = new Play("int\tCash\t600");
        string screen = play.Do("Play", "Weapons");
        Assert.Contains("Cash \"600\"\n  [Carbine] alpha 0.50\n    Picture image Carbine_icon\n    Equipped image equipped_mark\n"
            + "  [Rifle] alpha 0.00\n    Picture image Rifle_icon\n  [Machinegun] alpha 0.00\n    Picture image Machinegun_icon\n", screen);
        Assert.Contains("Carbine_model(Clone)\n  WeaponName \"Carbine\"\n  Damage image bar fill 0.36\n  Ammo image bar fill 0.40\n"
            + "  MagazineSize image bar fill 0.33\n  Accuracy image bar fill 0.40\n  [Back]", screen);
        // The presenter's rotation is kept so the next check can show that choosing the Rifle
        // turned it.
        Quaternion turn = Play.Get<Transform>("WeaponsPresenter").localRotation;
        screen = play.Do("Rifle");
        Assert.NotEqual(turn, Play.Get<Transform>("WeaponsPresenter").localRotation);
        Assert.Contains("Rifle_model(Clone)\n  WeaponName \"Rifle\"", screen);
        Assert.Contains("Price \"600\"\n  [Buy]\n  [Back]", screen);
        // The Rifle's price is 600 and the prefs start with 600 cash, so buying leaves exactly 0.
        screen = play.Do("Buy");
        Assert.Contains("Cash \"0\"", screen);
        Assert.Contains("[Equip]", screen);
        Assert.Equal(("0", "1"), (play.Saved("Cash"), play.Saved("HasWeaponNumberRifle")));
        screen = play.Do("Equip");
        Assert.Equal("Rifle", play.Saved("SelectedWeapon"));
        Assert.Contains("[Carbine] alpha 0.00\n    Picture image Carbine_icon\n  [Rifle] alpha 0.50\n    Picture image Rifle_icon\n    Equipped image equipped_mark", screen);
        Assert.DoesNotContain("[Equip]", screen);
        Assert.Contains("Heading \"NOT ENOUGH CASH\"", play.Do("Machinegun", "Buy"));
        // Saved returns null when no line has the key, so the refused buy wrote no ownership.
        Assert.Null(play.Saved("HasWeaponNumberMachinegun"));
        Assert.Contains("[Buy]", play.Do("OK"));
        Assert.Contains("=== LevelSelection ===", play.Do("Back"));
    }

    [Fact]
    public void DefaultWeaponSavedAsNotOwnedIsForSale() {
        using var play = new Play("int\tHasWeaponNumberCarbine\t0");
        Assert.Contains("WeaponName \"Carbine\"", play.Do("Play", "Weapons"));
        Assert.Contains("[Buy]", play.Screen);
    }
}
