/*
 * Plays the first level and checks its scenery and side effects: planes aim at points inside a
 * fixed sky box, explosions land on the ground in a ring around the player with light and sound,
 * dead soldiers play the clip that matches the hit, and the truck's route loops. The theory calls
 * the explosions manager's private ShakeCamera by reflection and reads the camera shake's private
 * shakeAmount, which pins down how shake falls off with distance.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattlefieldTests {
    /// <summary>
    /// The box spans x from -200 to 200, y from 100 to 140 and z from -100 to 300; a plane's target
    /// and its position must both fall inside it.
    /// </summary>
    static bool InSky(Vector3 p) => p.x >= -200 && p.x <= 200 && p.y >= 100 && p.y <= 140 && p.z >= -100 && p.z <= 300;

    [Fact]
    public void BattlefieldExplodesFliesDrivesAndPlaysTheDeaths() {
        // Seeding StartPopupShown as 1 skips the mission briefing, which LevelTests shows
        // appearing and saving that key when it is absent.
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        AirPlane[] planes = Object.FindObjectsOfType<AirPlane>();
        Assert.InRange(planes.Length, 1, 3);
        Vector3 target = planes[0].targetPos;
        Assert.True(InSky(target) && InSky(planes[0].transform.position));

        // The first FlashLight in the scene marks the first explosion, so the checks below start
        // at that blast.
        play.Until(() => Object.FindObjectsOfType<FlashLight>().Length > 0);
        Transform blast = Object.FindObjectOfType<FlashLight>().transform;
        Vector3 offset = blast.position - Play.Player.transform.position;
        // Only the horizontal distance counts: y is dropped, so the blast must lie 15 to 60 units
        // from the player and at ground height 0 to three decimals.
        Assert.InRange(new Vector3(offset.x, 0, offset.z).magnitude, 15f, 60f);
        Assert.Equal(0f, blast.position.y, 3);
        Assert.InRange(blast.localScale.x, 0.5f, 2f);
        Assert.Contains("sound: explosion_", play.Output.ToString());
        Color[] trails = { Color.white, new Color(0.8f, 0.8f, 0.8f), new Color(1f, 0.9f, 0.7f) };
        Assert.All(planes, p => Assert.Contains(p.trailParticle.main.startColor, trails));
        // Half a second into the blast its light must still be between 2.5 and 3.5.
        play.Do("wait 0.5");
        Assert.InRange(blast.GetComponent<Light>().intensity, 2.5f, 3.5f);
        // The frame counter label must read like "16.7 ms (60 fps)": one decimal of milliseconds,
        // then whole frames per second.
        Assert.Matches(@"label: \d+\.\d ms \(\d+ fps\)", play.Screen);

        play.Arrive();
        // With every soldier's damage at 0, return fire cannot end the level while these checks
        // run.
        foreach (AI soldier in Object.FindObjectsOfType<AI>()) soldier.damage = 0;
        // A head hit picks the headshot_death clip, while ShootDown, a kill without a head hit,
        // picks the plain death clip.
        play.Do("fire Enemy1 head");
        Assert.Contains("animation: EnemyDeadBody(Clone) plays headshot_death", play.Output.ToString());
        play.ShootDown("Enemy2");
        Assert.Contains("animation: EnemyDeadBody(Clone) plays death", play.Output.ToString());

        // Once the first plane picks a new target, that target must also lie in the sky box.
        play.Until(() => planes[0].targetPos != target);
        Assert.True(InSky(planes[0].targetPos));
        // The truck comes round to its first corner again: the route loops.
        Transform truck = Play.Get<Transform>("Truck");
        // Waiting a second first takes the truck off (30, 0, 0), so the Until below waits for it
        // to come back rather than passing at once.
        play.Do("wait 1");
        play.Until(() => Vector3.Distance(truck.position, new Vector3(30, 0, 0)) < 1f);
        // One more second on, the level is still running and the truck has moved past the corner
        // instead of stopping there.
        Assert.Contains("=== Level1 ===", play.Do("wait 1"));
        Assert.NotEqual(new Vector3(30, 0, 0), truck.position);
    }

    /// <summary>
    /// Each row gives distance, minShakeDistance and the expected shake; the values fit a band from
    /// 15, the nearest distance the battle test allows, out to minShakeDistance, so at 30 a
    /// distance of 22.5 is halfway and 5 halves to 2.5.
    /// </summary>
    [Theory]
    [InlineData(10f, 30f, 5f)]    // nearer than the nearest explosion: full shake
    [InlineData(22.5f, 30f, 2.5f)] // halfway through the band
    [InlineData(45f, 30f, 0f)]    // beyond the band: none
    [InlineData(10f, 15f, 0f)]    // no band at all: none
    public void CameraShakesMoreTheCloserTheExplosionWithinTheBand(float distance, float minShakeDistance, float shake) {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        var explosions = Object.FindObjectOfType<WarExplosionsManager>();
        explosions.minShakeDistance = minShakeDistance;
        typeof(WarExplosionsManager).GetMethod("ShakeCamera", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(explosions, new object[] { distance });
        var shaker = Play.Get<CameraShake>("Main Camera");
        // The private shakeAmount is compared to three decimals.
        Assert.Equal(shake, (float)typeof(CameraShake).GetField("shakeAmount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shaker), 3);
    }
}
