/*
 * Tests the upgrades the menu sells and the zombie kinds in the Desert scene, each through a
 * HostSession. Each test writes save values in a callback that runs before the host starts. It
 * then drives the game with text commands (wait, turn, swipe, look, tap, hold) and checks printed
 * sound lines, scene objects and game singletons. Spawn takes zombies from the game's factory and
 * renames them so commands can aim at them. Each session ends with its using block, and Dispose
 * resets the engine for the next test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// J4-J6 in game, J14 and J18: what the menu sells and the zombie kinds, played in the Desert scene.
// Zombies the test places come from the game's own pool (ZombieFactory), named so `look` finds them.
public class GameUpgradeTests
{
    /// <summary>
    /// Places the zombie on the ground at height 0. Several zombies may share one name, as "Crowd"
    /// and "Inside" do below.
    /// </summary>
    static Zombie Spawn(ZombiePoolManager.ZombieType type, float x, float z, string name)
    {
        GameObject go = ZombieFactory.Create(type, new Vector3(x, 0, z), Quaternion.identity);
        go.name = name;
        return go.GetComponent<Zombie>();
    }

    /// <summary>
    /// HostSession runs this callback on the save manager and commits it before the scene loads, so
    /// the game reads these values at start.
    /// </summary>
    static HostSession Desert(Action<ZombieSaveManager> save)
    {
        return new HostSession(GameScenes.Desert, save);
    }

    [Fact]
    public void J4_SavedTierLevelsSetTheWeaponsStats()
    {
        using (HostSession h = Desert(s =>
        {
            s.SetBool("S_CAL_GUNUnlocked", true);
            s.SetBool("L_CAL_GUNUnlocked", true);
            // Only the L_ gun's clip, reload, fire rate and speed are raised, plus the S_ gun's
            // cooldown. The numbers checked below set these tiers against level 0.
            s.SetInt("L_CAL_GUNClipLevel", 2);
            foreach (string stat in new[] { "Reload", "FireRate", "Speed" })
                s.SetInt("L_CAL_GUN" + stat + "Level", 4);
            s.SetInt("S_CAL_GUNCoolDownLevel", 4);
        }))
        {
            // 50mm: a clip of 6 at 0.3 s a round, shells at 300, reloaded in 0.6 s (level 0: 4, 0.5 s, 200, 1 s).
            h.Do("wait 0.1", "turn 30 60", "swipe left");
            // Six taps 0.31 s apart, just over the 0.3 s between rounds, empty the clip of 6.
            for (int i = 0; i < 6; i++)
                h.Do("tap", "wait 0.31");
            // This tap comes 0.31 s after the sixth round, inside the 0.6 s reload, so it fires
            // nothing.
            h.Do("tap");
            Assert.Equal(6, h.Count("SOUND: Fire50MM"));
            // Now 0.61 s have passed since the sixth round, so the reload is done and a seventh
            // round fires.
            h.Do("wait 0.3", "tap");
            Assert.Equal(7, h.Count("SOUND: Fire50MM"));
            // Single also asserts that exactly one Bullet exists at this moment.
            Bullet shell = UnityEngine.Object.FindObjectsOfType<Bullet>().Single();
            // The last argument is the precision in decimal places.
            Assert.Equal(300f, shell.GetComponent<Rigidbody>().velocity.magnitude, 2);

            // 30mm: overheats after 4 s of fire (level 0: 2 s), so a 6 s hold fires 13 rounds, not 7.
            h.Do("wait 1", "swipe left", "hold 6");
            // Count reads all output so far, but this test fires no 30mm rounds before the hold.
            Assert.Equal(13, h.Count("SOUND: Fire30MM"));
        }
    }

    [Fact]
    public void J5_BunkerUpgradesPayDoubleWidenWarningAndKeepTarget()
    {
        using (HostSession h = Desert(s =>
        {
            s.SetBool("L_CAL_GUNUnlocked", true);
            // Bunker upgrades use the "IsUnlocked" suffix, while weapons use "Unlocked".
            foreach (string upgrade in new[] { "CASH_PER_KILL", "INSTA_CLEAR", "RADAR_MARKER" })
                s.SetBool(upgrade + "IsUnlocked", true);
        }))
        {
            // The zombies spawning 50 m out are inside the radar's wider zone only.
            h.Do("wait 1");
            Assert.NotNull(h.Find("ZombieWarning"));
            Assert.NotNull(h.Find("InstaKillTarget"));
            Spawn(ZombiePoolManager.ZombieType.NORMAL, 120, 120, "Lone");
            h.Do("swipe left", "look Lone", "tap", "wait 1.5");
            Assert.Equal(1, ZombieData.Instance.ZombiesKilled);
            // One kill has been made, so 4 is the cash paid for a single kill with CASH_PER_KILL.
            Assert.Equal(4, Gameplay.Instance.ZombieCash);
        }
    }

    [Fact]
    public void J6_HellfireBombletsExplodeAndSeekerHitsTheCrowd()
    {
        using (HostSession h = Desert(s =>
        {
            s.SetBool("HELL_FIRE_MISSILEUnlocked", true);
            s.SetBool("HellFireCLUSTERBOMBUnlocked", true);
            s.SetBool("HellFireCOLDSEEKINGUnlocked", true);
        }))
        {
            h.Do("wait 1");
            Zombie lone = Spawn(ZombiePoolManager.ZombieType.NORMAL, 120, 120, "Lone");
            // The three stand within about 1.5 m of each other and about 11 m from the lone
            // zombie: (120,120) to (128,128) is √128 ≈ 11.3.
            Zombie[] crowd = { Spawn(ZombiePoolManager.ZombieType.NORMAL, 128, 128, "Crowd"),
                Spawn(ZombiePoolManager.ZombieType.NORMAL, 129, 128.5f, "Crowd"), Spawn(ZombiePoolManager.ZombieType.NORMAL, 128, 129.5f, "Crowd") };
            h.Do("wait 0.1", "swipe left", "look Lone", "tap", "wait 1.5");

            // Aimed at the lone zombie, the missile turned to the three that neighbour each other.
            Vector3 impact = Engine.AllGameObjects.Single(g => g.name == "MissileExplosion(Clone)").transform.position;
            // The crowd's centre is the mean of the three positions; the impact must land within 3
            // m of it.
            Vector3 centre = (crowd[0].transform.position + crowd[1].transform.position + crowd[2].transform.position) / 3;
            Assert.InRange(Vector3.Distance(impact, centre), 0f, 3f);
            Assert.Equal(3, ZombieData.Instance.ZombiesKilled);
            Assert.True(lone.IsAlive && lone.gameObject.activeSelf);

            // Eight bomblets thrown on impact, each exploding around it within two seconds.
            h.Do("wait 2");
            // Engine.AllGameObjects is searched rather than FindObjectsOfType, so inactive
            // bomblets are counted too, and the next line expects all of them inactive.
            MiniClusterBombBullet[] bomblets = Engine.AllGameObjects.Select(g => g.GetComponent<MiniClusterBombBullet>()).Where(b => b != null).ToArray();
            Assert.Equal(8, bomblets.Length);
            Assert.All(bomblets, b => Assert.False(b.gameObject.activeSelf));
            Assert.All(bomblets, b => Assert.InRange(Vector3.Distance(b.transform.position, impact), 0f, 8f));
            Assert.Equal(8, h.Count("SOUND: ExplosionBomblet"));
        }
    }

    [Fact]
    public void J14_JumperLeapsTankChargesZombiesCountNeighbours()
    {
        using (HostSession h = Desert(s => { }))
        {
            h.Do("wait 1");
            Zombie jumper = Spawn(ZombiePoolManager.ZombieType.JUMPER, 150, 0, "Jumper");
            Zombie tank = Spawn(ZombiePoolManager.ZombieType.TANK, -150, 0, "Tank");
            Zombie[] ahead = null;
            Vector3 takeOff = Vector3.zero, landing = Vector3.zero;
            bool knocked = false;
            // At most 600 steps of 0.02 s, 12 s of game time. The loop stops once the landing is
            // recorded and the zombies ahead of the tank have been placed.
            for (int i = 0; i < 600 && (landing == Vector3.zero || ahead == null); i++)
            {
                h.Do("wait 0.02");
                // A disabled NavMeshAgent is taken to mean the jumper is in the air. Vector3.zero
                // marks take-off and landing as not yet seen.
                bool flying = !jumper.GetComponent<NavMeshAgent>().enabled;
                if (flying && takeOff == Vector3.zero)
                    takeOff = jumper.transform.position;
                if (!flying && takeOff != Vector3.zero && landing == Vector3.zero)
                    landing = jumper.transform.position;
                // An active charge collider marks the step in which the charge begins. The block
                // runs once, because ahead is set inside it.
                if (ahead == null && h.Find("Tank/ChargeCollider") != null)
                {
                    // Two zombies step into the charging tank's way: each counts the other and the tank.
                    Assert.Equal(tank.baseSpeed * 6, tank.GetComponent<NavMeshAgent>().speed, 3);
                    float x = tank.transform.position.x;
                    // The pair stand 2.5 and 3 m ahead of the tank on its +x course, at z ±0.5,
                    // about 1.1 m apart.
                    ahead = new[] { Spawn(ZombiePoolManager.ZombieType.NORMAL, x + 2.5f, 0.5f, "Ahead"), Spawn(ZombiePoolManager.ZombieType.NORMAL, x + 3f, -0.5f, "Ahead") };
                    h.Do("wait 0.02");
                    Assert.Equal(new[] { 2, 2 }, ahead.Select(z => z.NearestNeighborCount));
                    Assert.Equal(1, HostSession.Pending("OnChargingOver"));
                }
                // The knock-back state may last only a short while, so |= keeps any step in which
                // both were thrown: agent off and rigidbody non-kinematic.
                knocked |= ahead != null && ahead.All(z => !z.GetComponent<NavMeshAgent>().enabled && !z.GetComponent<Rigidbody>().isKinematic);
            }
            // The jumper leapt 8 m along its path to the bunker and is back on its feet.
            Assert.InRange(takeOff.x - landing.x, 7.5f, 8.5f);
            Assert.Equal(0f, landing.z, 1);
            Assert.True(jumper.GetComponent<Rigidbody>().isKinematic);
            // Knocked aside by the charge, the two walk on apart.
            h.Do("wait 2.5");
            Assert.True(knocked);
            Assert.All(ahead, z => Assert.True(Math.Abs(z.transform.position.z) > 1.5f && z.GetComponent<NavMeshAgent>().enabled));
            Assert.All(ahead, z => Assert.True(z.NearestNeighborCount < 2));
            // Not charging, the tank crushes a civilian it runs into at once.
            Assert.Null(h.Find("Tank/ChargeCollider"));
            // The civilian is placed 0.5 m from the tank, and the next step of 0.02 s must already
            // kill it.
            Civilian civ = CivilianPoolManager.Instance.Instantiate(tank.transform.position + new Vector3(0.5f, 0, 0), Quaternion.identity).GetComponent<Civilian>();
            h.Do("wait 0.02");
            Assert.False(civ.IsAlive);
        }
    }

    [Fact]
    public void J18_ShotInstaClearTargetKillsZombiesAroundBunkerAtOnce()
    {
        using (HostSession h = Desert(s =>
        {
            s.SetBool("HELL_FIRE_MISSILEUnlocked", true);
            s.SetBool("INSTA_CLEARIsUnlocked", true);
        }))
        {
            h.Do("wait 1");
            // The three Inside zombies are 11.7, 13.3 and 14 m from the bunker. Outside is about
            // 49.5 m away.
            Spawn(ZombiePoolManager.ZombieType.NORMAL, 10, 6, "Inside");
            Spawn(ZombiePoolManager.ZombieType.JUMPER, -13, 3, "Inside");
            Spawn(ZombiePoolManager.ZombieType.TANK, 0, -14, "Inside");
            Zombie outside = Spawn(ZombiePoolManager.ZombieType.NORMAL, 35, -35, "Outside");
            Transform target = h.Find("InstaKillTarget").transform;
            float y = target.position.y;
            h.Do("wait 1");
            // Within a second of appearing, the target must have risen more than 0.5 m.
            Assert.True(target.position.y > y + 0.5f);

            h.Do("swipe left", "look InstaKillTarget");
            // Taps stop as soon as the target is gone, with 100 taps at most.
            for (int i = 0; i < 100 && h.Find("InstaKillTarget") != null; i++)
                h.Do("tap");
            Assert.NotNull(h.Find("InstantClear(Clone)"));
            h.Do("wait 0.1");
            Assert.Equal(3, ZombieData.Instance.ZombiesKilled);
            Assert.True(outside.IsAlive && outside.gameObject.activeSelf);
            h.Do("wait 10");
            // The clear effect must be gone within 10 s.
            Assert.Null(h.Find("InstantClear(Clone)"));
        }
    }
}
