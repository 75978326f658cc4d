/*
 * Plays survival games end to end through a HostSession, steering it with menu clicks, taps,
 * swipes and waits and reading back banner text, live agents, the save and scene-load counts. Play
 * clears the SurvivalModeData singleton, seeds the save and clicks through the menu. Count,
 * ShootAll and Banner are the shared probes and actions each test leans on. Each test holds its
 * session in a using block, so the session is disposed when the test ends. Waits stand in for time
 * passing, so each assertion depends on how much waiting came before it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J15, J16, J17 (survival) and J24: survival games picked from the menu, the desert tutorial and
// the beach's boats, through the host's scenes and commands.
public class SurvivalJobTests
{
    // Menu: survival, then the level's button; the wave table's running total starts afresh.
    static HostSession Play(string button, Action<ZombieSaveManager> save = null)
    {
        // Setting the private static field to null means the next SurvivalModeData.Instance access
        // starts from nothing, so kill and civilian totals from an earlier test cannot leak in; if
        // the field were renamed, GetField would return null and this line would throw.
        typeof(SurvivalModeData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The fixed keys are written before the caller's callback runs, so a test's own save edits
        // come last and can overwrite them; a null save adds nothing.
        HostSession h = new HostSession(save: s => { s.SetBool("ShowTutorial", false); s.SetBool(GameScenes.Beach, true); if (save != null) save(s); });
        // Each click is followed by a wait, giving the screen opened by one click time to appear
        // before the next click names its button.
        h.Do("wait 1", "click MissionButton", "wait 1.2", "click SurvivalButton", "wait 1.2", "click " + button, "wait 1.5");
        return h;
    }

    /// <summary>
    /// Only living zombies are counted, so shot ones drop out at once.
    /// </summary>
    static int Count(ZombiePoolManager.ZombieType type)
    {
        return HostSession.Alive<Zombie>().Count(z => z.zombieType == type);
    }

    // With the 30mm: aims at a living one (civilians once ashore) and fires, until no more than
    // leave are alive.
    static void ShootAll<T>(HostSession h, int leave = 0) where T : CharacterNavAgent
    {
        // A left swipe is sent only in the WIDE state; in any other state firing starts straight
        // away.
        if (Gameplay.Instance.CurrentFireState == Gameplay.State.WIDE)
            h.Do("swipe left");
        // The cap of 300 rounds bounds the loop even if the count never falls to leave; with 15
        // alive and leave 12 it stops once three are down.
        for (int i = 0; i < 300 && HostSession.Alive<T>().Length > leave; i++)
        {
            // A civilian still on a boat is passed over; if every living T is one, target is null.
            T target = HostSession.Alive<T>().FirstOrDefault(a => !(a is Civilian c && c.IsOnBoat));
            if (target != null)
                GameHost.LookAt(target.transform.position);
            // With no target it waits a tenth of a second instead of tapping, so the aim is never
            // changed to nothing.
            h.Do(target != null ? "tap" : "wait 0.1", "wait 0.4");
        }
    }

    static string Banner { get { return Gameplay.Instance.waveInfo.text; } }

    [Fact]
    public void J15_WaveKindsFromTableRespawnersCiviliansAndNextWave()
    {
        // A best desert survival of 1 plus a finished tutorial makes the resume button start at
        // wave 2.
        using (HostSession h = Play("DesertResumeButton", s => { s.TutorialComplete(); s.SetBestSurvival(GameScenes.Desert, 1); }))
        {
            Assert.Equal(GameScenes.Desert, GameHost.SceneName);
            Assert.Equal("Wave 2\nGet Ready.", Banner);
            h.Do("wait 1");
            // 12 normal plus 3 jumpers make the 15 that the respawn check below expects to see
            // restored.
            Assert.Equal(12, Count(ZombiePoolManager.ZombieType.NORMAL));
            Assert.Equal(3, Count(ZombiePoolManager.ZombieType.JUMPER));
            ShootAll<Zombie>(h, 12);
            h.Do("wait 3.5");
            // Three were shot down to 12, and 3.5 s later the count is back to 15, so killed
            // zombies are replaced.
            Assert.Equal(15, HostSession.Alive<Zombie>().Length);
            Assert.Empty(HostSession.Alive<Civilian>());
            h.Do("wait 7");
            Assert.Equal(8, HostSession.Alive<Civilian>().Length);
            int killed = ZombieData.Instance.ZombiesKilled;
            // The kill count is taken before waiting out the wave, so the next assertion shows
            // kills made during it.
            h.WaitFor(() => Banner == "Refueling...", 90);
            Assert.True(ZombieData.Instance.ZombiesKilled > killed);
            Assert.True(SurvivalModeData.Instance.totalCivisSaved > 0);
            h.Do("wait 8");
            Assert.Equal("Wave 3\nGet Ready.", Banner);
            Assert.Contains("TEXT WaveIntro/WaveInfo: Refueling...", h.Output);
            // One top-up check runs, whatever the wave; a wandering jumper leaves its agent to leap.
            Assert.Equal(1, HostSession.Pending("CheckSpawnMore"));
            bool leapt = false;
            for (int i = 0; i < 100 && !leapt; i++)
            {
                h.Do("wait 0.1");
                // A leap shows as a jumper whose NavMeshAgent is off and whose Rigidbody is no
                // longer kinematic; it is polled every 0.1 s for up to 10 s.
                leapt = HostSession.Alive<ZombieJumper>().Any(j => !j.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled && !j.GetComponent<Rigidbody>().isKinematic);
            }
            Assert.True(leapt);
            // The zones' shuffle can leave an order as it was.
            Assert.Contains(Enumerable.Range(0, 50), i => new System.Collections.Generic.List<int> { 0, 1 }.ShuffleList()[0] == 0);
        }
    }

    [Fact]
    public void J16_TutorialPracticeThenCiviliansNoneSavedRestartsSavedCompletes()
    {
        using (HostSession h = Play("DesertPlayButton"))
        {
            // Both rounds play the tutorial practice; round 0 shoots every civilian, round 1
            // leaves them be.
            for (int round = 0; round < 2; round++)
            {
                Assert.True(ZDTutorialManager.TutorialActive);
                Assert.False(Gameplay.Instance.waveIntroRoot.gameObject.activeSelf);
                Assert.Equal(10, Count(ZombiePoolManager.ZombieType.NORMAL));
                ShootAll<Zombie>(h);
                h.Do("wait 3");
                Assert.Equal("Protect the Civilians!", Banner);
                h.Do("wait 11");
                Assert.Equal(8, HostSession.Alive<Civilian>().Length);
                int loads = GameHost.SceneLoads;
                if (round == 0)
                    ShootAll<Civilian>(h);
                // Each round ends only when a scene load is counted, whether the tutorial restarts
                // or completes.
                h.WaitFor(() => GameHost.SceneLoads > loads, 60);
                // The tutorial is saved as complete only after the round in which civilians were
                // spared.
                Assert.Equal(round == 1, h.Saved().HasCompletedTutorial());
            }
            // Once the tutorial completes, the reload brings up the normal wave 1 intro.
            Assert.False(ZDTutorialManager.TutorialActive);
            Assert.Equal("Wave 1\nGet Ready.", Banner);
        }
    }

    [Fact]
    public void J17_SurvivalGameOverTotalsBestWaveContinueAndPlayAgain()
    {
        using (HostSession h = Play("BeachPlayButton"))
        {
            Assert.Equal(GameScenes.Beach, GameHost.SceneName);
            h.WaitFor(() => Banner == "Refueling...", 90);
            // The saved total is kept so the game-over screen can be checked against it.
            int saved = SurvivalModeData.Instance.totalCivisSaved;
            Assert.True(saved > 0);
            h.WaitFor(() => HostSession.Alive<Civilian>().Length > 0, 30);
            // Killing every civilian on land ends the game.
            ShootAll<Civilian>(h);
            h.WaitFor(() => h.Find("GameOverScreen") != null, 10);
            h.Do("wait 4");
            Assert.Equal("WAVES COMPLETED: 1", h.Text("GameOverScreen/WavesReached"));
            Assert.Equal(saved.ToString(), h.Text("GameOverScreen/HumansSaved"));
            Assert.Equal(1, h.Saved().BestSurvival(GameScenes.Beach));
            // Only the beach's best is written; the desert's stays 0.
            Assert.Equal(0, h.Saved().BestSurvival(GameScenes.Desert));
            Assert.Null(h.Find("ContinueButton"));

            // No ContinueButton is found by name, so continuing is invoked directly on the screen.
            UnityEngine.Object.FindObjectOfType<GameOverScreen>().OnContinueSurvival();
            h.Do("wait 2");
            Assert.Null(h.Find("GameOverScreen"));
            Assert.False(Gameplay.Instance.IsGameOver);
            // Continuing resumes at the next wave instead of starting over.
            Assert.Equal("Wave 2\nGet Ready.", Banner);
            h.WaitFor(() => HostSession.Alive<Civilian>().Length > 0, 30);
            ShootAll<Civilian>(h);
            h.WaitFor(() => h.Find("GameOverScreen") != null, 10);

            int loads = GameHost.SceneLoads;
            h.Do("click PlayAgainButton", "wait 3");
            // Play again reloads the scene exactly once.
            Assert.Equal(loads + 1, GameHost.SceneLoads);
            Assert.Equal(1, Gameplay.START_WAVE);
            Assert.Equal("Wave 2\nGet Ready.", Banner);
        }
    }

    [Fact]
    public void J24_BoatLandsCiviliansSailsBackAndItsZoneReopens()
    {
        using (HostSession h = new HostSession(GameScenes.Beach, s => s.SetBool("S_CAL_GUNUnlocked", true)))
        {
            h.Do("wait 1");
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            // Single fails unless exactly one spawn zone is closed, the one held by the first
            // boat.
            BoatSpawnZone zone = UnityEngine.Object.FindObjectsOfType<BoatSpawnZone>().Single(z => !z.IsOpen);
            Civilian[] riders = boat.GetComponentsInChildren<Civilian>();
            Assert.Equal(4, riders.Length);
            Assert.All(riders, c => Assert.True(c.IsOnBoat));
            h.WaitFor(() => riders.All(c => !c.IsOnBoat), 30);
            // Landed riders are unparented from the boat and stand below 24 on z.
            Assert.All(riders, c => Assert.True(c.transform.position.z < 24f && c.transform.parent != boat.transform));
            float z = riders[0].transform.position.z;
            h.Do("wait 3");
            // Three seconds later the first rider has moved more than 3 units further toward lower
            // z.
            Assert.True(riders[0].transform.position.z < z - 3f);
            ShootAll<Zombie>(h, 30);
            h.WaitFor(() => !boat.gameObject.activeSelf, 30);
            Assert.True(zone.IsOpen);
            h.WaitFor(() => UnityEngine.Object.FindObjectOfType<Boat>() != null, 30);
            // The second boat has appeared no sooner than 30 s into the scene.
            Assert.True(Time.time >= 30f);
            // The next boat's seated passengers shot: it still sails back and frees its zone, and a
            // dead one respawned on land walks to the bunker (at a walk, not wading on).
            boat = UnityEngine.Object.FindObjectOfType<Boat>();
            // The boat's zone is matched by an exactly equal x position.
            zone = UnityEngine.Object.FindObjectsOfType<BoatSpawnZone>().Single(s => s.transform.position.x == boat.transform.position.x);
            riders = boat.GetComponentsInChildren<Civilian>();
            // At most 20 taps are spent on the seated riders.
            for (int i = 0; i < 20 && riders.Any(c => c.IsAlive); i++)
            {
                GameHost.LookAt(riders.First(c => c.IsAlive).transform.position);
                h.Do("tap", "wait 0.5");
            }
            Assert.All(riders, c => Assert.False(c.IsAlive));
            h.WaitFor(() => !boat.gameObject.activeSelf, 30);
            Assert.True(zone.IsOpen);
            h.WaitFor(() => riders.Any(c => c.IsAlive && !c.IsOnBoat), 30);
            Civilian back = riders.First(c => c.IsAlive && !c.IsOnBoat);
            float far = back.transform.position.magnitude;
            h.Do("wait 2");
            // Over 2 s the respawned rider closes in on the origin by 1 to 4 units, a walking pace
            // rather than a run or a stop.
            Assert.InRange(far - back.transform.position.magnitude, 1f, 4f);
        }
    }
}
