/*
 * Follows a level from its loading screen through the briefing and the squad's waves, then checks
 * the route: the player stops at each STOP waypoint, where that wave's enemies get an attack range
 * and the allies gather, a waypoint group turns its points, the level arms only the equipped and
 * secondary weapons with the saved sensitivity, and dead allies silence the squad's orders.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
    [Fact]
    public void LevelLoadsBriefsAndWalksTheSquadFromWaveToWave() {
        // With no saved keys the mission briefing appears after loading.
        using var play = new Play();
        string screen = play.Do("Play", "Start");
        Assert.Contains("Title \"LOADING...\"", screen);
        Assert.Matches("Tip \".+\"", screen);
        // Audio stays paused while the loading screen is up, and resumes with the level.
        Assert.True(AudioListener.pause);
        screen = play.Do("wait 2.1");
        Assert.DoesNotContain("LOADING", screen);
        Assert.False(AudioListener.pause);
        screen = play.Do("wait 0.5");
        // Half a second after loading, the briefing pauses the level and StartPopupShown is saved
        // so it won't show again.
        Assert.Contains("=== Level1 (paused) ===", screen);
        Assert.Contains("Heading \"MISSION BRIEFING\"", screen);
        Assert.Contains("Ammo \"10/30\"", screen);
        Assert.Equal("1", play.Saved("StartPopupShown"));
        // Firing at Enemy1 before the squad reaches its stop changes nothing: the enemy keeps
        // 100hp and the ammo stays 10/30.
        screen = play.Do("GOT IT", "wait 0.5", "fire Enemy1 head");
        Assert.Contains("=== Level1 ===", screen);
        Assert.Contains("sound: follow_me", play.Output.ToString());
        Assert.Contains("Enemy1 100hp", screen);
        Assert.Contains("Ammo \"10/30\"", screen);
        play.Arrive();
        // The second wave appears only once all three of the first wave are down.
        Assert.DoesNotContain("Enemy4", play.Do("fire Enemy1 head", "fire Enemy2 head"));
        Assert.Contains("enemies: Enemy4 100hp, Enemy5 100hp, Enemy6 100hp", play.Do("fire Enemy3 head"));
        Assert.DoesNotContain("move_out", play.Output.ToString());
        // The move_out order comes about a second after the wave falls, not at once.
        play.Do("wait 1.1");
        Assert.Contains("sound: move_out", play.Output.ToString());
        play.Arrive(2);
    }
}

public class RouteAndSquadTests {
    [Fact]
    public void PlayerStopsAtEachStopOfTheRouteWhereTheEnemiesEngage() {
        using var play = new Play("int\tStartPopupShown\t1");
        Assert.DoesNotContain("BRIEFING", play.Do("Play", "Start", "wait 2.6"));
        // Before the player arrives the enemies have no attack range; reaching the stop gives them
        // 30.
        Assert.Equal(0f, Play.Get<AI>("Enemy1").attackRange);
        play.Arrive();
        Vector3 stop = Play.Player.transform.position;
        // The first stop lies within 2 units of (0, 0, 20), and its waypoint is marked visited.
        Assert.InRange(Vector3.Distance(stop, new Vector3(0, 0, 20)), 0f, 2f);
        Assert.True(Play.Get<Waypoint>("Pass1").visited);
        Assert.Equal(30f, Play.Get<AI>("Enemy1").attackRange);
        play.Do("wait 1");
        // A second later the player has not moved off the stop, and Ally1 stands within 4 units of
        // it with range 30.
        Assert.Equal(stop, Play.Player.transform.position);
        Assert.InRange(Vector3.Distance(Play.Get<AI>("Ally1").transform.position, stop), 0f, 4f);
        Assert.Equal(30f, Play.Get<AI>("Ally1").attackRange);
        play.Do("fire Enemy1 head", "fire Enemy2 head", "fire Enemy3 head");
        play.Arrive(2);
        // The second stop lies near (0, 0, 40), where the second wave gets its range.
        Assert.InRange(Vector3.Distance(Play.Player.transform.position, new Vector3(0, 0, 40)), 0f, 2f);
        Assert.Equal(30f, Play.Get<AI>("Enemy4").attackRange);
        play.Do("wait 1");
        Assert.InRange(Vector3.Distance(Play.Get<AI>("Ally1").transform.position, new Vector3(0, 0, 40)), 0f, 4f);
        // Past the end of the route an order to move on leaves the ally able to fight.
        Play.Get<NPCAutoMovement>("Ally1").GoToNextDest(0.5f);
        play.Do("wait 0.6");
        Assert.Equal(30f, Play.Get<AI>("Ally1").attackRange);
    }

    [Fact]
    public void ARouteThatStartsWithAStopKeepsItsFirstRotationAndTurnsTheRest() {
        using var play = new Play();
        // A route of three children: a STOP at z 1, a CONTINUE at z 2, then a STOP 10 units along
        // x.
        var route = new GameObject("Route");
        foreach (var (type, position) in new[] { (Waypoint.WaypointType.STOP, new Vector3(0, 0, 1)),
            (Waypoint.WaypointType.CONTINUE, new Vector3(0, 0, 2)), (Waypoint.WaypointType.STOP, new Vector3(10, 0, 2)) }) {
            var point = new GameObject("Point");
            point.transform.SetParent(route.transform, false);
            point.transform.localPosition = position;
            point.AddComponent<Waypoint>().pointType = type;
        }
        // Adding the group collects all three children as its waypoints.
        Assert.Equal(3, route.AddComponent<WaypointGroup>().wayPoints.Count);
        Assert.Equal(Quaternion.identity, route.transform.GetChild(0).rotation);
        // The third point faces along the leg from (0, 0, 2) to (10, 0, 2), which points along +x,
        // a yaw of 90 degrees; the first stays at identity.
        Assert.Equal(90f, route.transform.GetChild(2).rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void LevelArmsOnlyTheEquippedAndSecondaryWeaponsFromTheirDataWithTheSavedSensitivity() {
        // Level4 is unlocked, the rifle owned and selected, and aim sensitivity saved as 2.5.
        using var play = new Play("int\tStartPopupShown\t1", "int\tIsUnlockedLevelNumber3\t1", "int\tHasWeaponNumberRifle\t1",
            "string\tSelectedWeapon\tRifle", "float\tAimSensitivity\t2.5");
        // Level 4 recommends the rifle: a weapon of its price starts it without a warning.
        Assert.Contains("=== Level4 ===", play.Do("Play", "Start"));
        // The level starts with the rifle's 20/40 in the HUD.
        Assert.Contains("Ammo \"20/40\"", play.Do("wait 2.6"));
        // In weaponOrder, index 1 is the pistol and 3 the rifle; only these two are owned.
        WeaponBehavior Weapon(int i) => Play.Player.PlayerWeaponsComponent.weaponOrder[i].GetComponent<WeaponBehavior>();
        WeaponBehavior pistol = Weapon(1), rifle = Weapon(3);
        // The pistol: 8 in the clip, 24 in reserve, an 8-round clip, 15 damage and 1.5 spread.
        Assert.Equal((true, 8, 24, 8, 15, 1.5f), (pistol.haveWeapon, pistol.BulletsLeft, pistol.Ammo, pistol.bulletsPerClip, pistol.damage, pistol.shotSpread));
        Assert.Equal((true, 20, 40, 20, 30, 0.9f), (rifle.haveWeapon, rifle.BulletsLeft, rifle.Ammo, rifle.bulletsToReload, rifle.damage, rifle.shotSpread));
        Assert.False(Weapon(0).haveWeapon || Weapon(2).haveWeapon || Weapon(4).haveWeapon);
        Assert.Equal(2.5f, Play.Player.MouseLookComponent.sensitivity);
    }

    [Fact]
    public void DeadAlliesAreVoicedAndASquadOfNoneCallsNoMoreOrders() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start", "wait 2.6");
        // 1000 damage kills both allies at once.
        Play.Get<AI>("Ally1").ApplyDamage(1000, false);
        Play.Get<AI>("Ally2").ApplyDamage(1000, false);
        play.Do("wait 0.1");
        Assert.Equal(2, play.Count("sound: man_down"));
        play.Until(() => Play.Get<AI>("Enemy1").attackRange > 0);
        // The second wave still comes after the first is shot down.
        Assert.Contains("Enemy4", play.Do("fire Enemy1 head", "fire Enemy2 head", "fire Enemy3 head", "wait 1.1"));
        // With no allies left no attack or move_out order is voiced.
        Assert.DoesNotContain("sound: attack", play.Output.ToString());
        Assert.DoesNotContain("sound: move_out", play.Output.ToString());
    }
}
