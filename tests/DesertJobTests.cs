/*
 * Plays desert rounds in bunker defence through HostSession. Each test starts the host on the
 * desert scene, usually after setting gun unlock flags in the save. It then issues host commands
 * such as wait, tap, swipe, look, hold and key, and checks the game singletons, the printed SOUND
 * lines and the active HUD objects. Waits are in game seconds, so every assertion depends on the
 * order and length of the command sequences before it. J22 attaches handlers to InputManager's
 * static events and removes them in its finally block whether or not an assertion fails.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J12, J13, J17 (bunker defence) and J22: desert rounds through the host's scenes and commands.
public class DesertJobTests
{
    /// <summary>
    /// Starts the host on the desert scene. When save is given, it edits ZombieSaveManager and is
    /// committed before the scene loads.
    /// </summary>
    static HostSession Desert(Action<ZombieSaveManager> save = null)
    {
        return new HostSession(GameScenes.Desert, save);
    }

    /// <summary>
    /// Save setup that sets the S_CAL_GUN and L_CAL_GUN unlock flags, so the weapon swipes in these
    /// tests can reach the guns they fire.
    /// </summary>
    static void Guns(ZombieSaveManager s)
    {
        s.SetBool("S_CAL_GUNUnlocked", true);
        s.SetBool("L_CAL_GUNUnlocked", true);
    }

    /// <summary>
    /// Shorthand for the round's counters singleton. Its values change as the game runs, so it is
    /// read again after each command.
    /// </summary>
    static ZombieData Data { get { return ZombieData.Instance; } }

    [Fact]
    public void J12_CiviliansSavedOrKilledWarningAndFiveLostEndRound()
    {
        using (HostSession h = Desert(Guns))
        {
            // One second in, civilians are already alive and no zombie warning is up. The warning
            // must then appear within 40 one-second waits and sound the alarm exactly once.
            h.Do("wait 1");
            Assert.True(HostSession.Alive<Civilian>().Length > 0);
            Assert.Null(h.Find("HUD/ZombieWarning"));
            h.WaitFor(() => h.Find("HUD/ZombieWarning") != null, 40);
            Assert.Equal(1, h.Count("SOUND: ZombieProximityAlarm"));
            // Waits up to 90 seconds for a civilian to be saved and a scream to print. Each saved
            // civilian pays 25 cash, so three saved must read 75, and none may be killed yet.
            h.WaitFor(() => Data.CivisSaved > 0 && h.Output.Contains("SOUND: Scream"), 90);
            Assert.Equal(25 * Data.CivisSaved, Gameplay.Instance.ZombieCash);
            Assert.Equal(0, Data.CurrentAmountOfCivisKilled);

            // Switches weapon, then for at most 60 turns aims at the first living civilian and
            // taps, or just waits when none is alive, until five are killed.
            h.Do("swipe left");
            for (int i = 0; i < 60 && Data.CurrentAmountOfCivisKilled < 5; i++)
            {
                Civilian civ = HostSession.Alive<Civilian>().FirstOrDefault();
                if (civ != null)
                    GameHost.LookAt(civ.transform.position);
                h.Do(civ != null ? "tap" : "wait 1", "wait 1.5");
            }
            // Five civilian losses end the round. After 1.5 seconds the game-over screen is shown,
            // the main camera is gone and the saved difficulty reads 2.
            Assert.True(Data.CurrentAmountOfCivisKilled >= 5);
            Assert.True(Gameplay.Instance.IsGameOver);
            h.Do("wait 1.5");
            Assert.NotNull(h.Find("GameOverScreen"));
            Assert.Null(h.Find("Main Camera"));
            Assert.Equal(2, ZombieSaveManager.Instance.GetGameplayDifficulty());
        }
    }

    [Fact]
    public void J13_SwipesCycleUnlockedGunsTapsFireBlastsKillPayOverheatReload()
    {
        using (HostSession h = Desert(Guns))
        {
            // A tap before the first swipe prints no Fire sound.
            h.Do("wait 2", "tap");
            Assert.DoesNotContain("SOUND: Fire", h.Output);
            // The first swipe left selects FORTY_MM at 60% zoom. Key Space then switches to 30MM
            // at 100%, and one more swipe left removes the zoom HUD entirely.
            h.Do("swipe left");
            Assert.Equal(Gameplay.State.FORTY_MM, Gameplay.Instance.CurrentFireState);
            Assert.Equal("60%", h.Text("ZoomHUD/ZoomValue"));
            h.Do("key Space");
            Assert.Equal("30MM", h.Text("ZoomHUD/WeaponName"));
            Assert.Equal("100%", h.Text("ZoomHUD/ZoomValue"));
            h.Do("swipe left");
            Assert.Null(h.Find("ZoomHUD"));
            // Key UpArrow followed by swipe right lands on 50MM.
            h.Do("key UpArrow", "swipe right");
            Assert.Equal("50MM", h.Text("ZoomHUD/WeaponName"));

            // A 50MM shot at the first NORMAL zombie kills it. Each kill pays 2 cash, and the hit
            // marker shows.
            h.Do("look NORMAL-0", "tap", "wait 1");
            Assert.True(Data.ZombiesKilled > 0);
            Assert.Equal(2 * Data.ZombiesKilled, Gameplay.Instance.ZombieCash);
            Assert.NotNull(h.Find("ZoomHUD/WalkerHit"));

            // Four taps 0.6 seconds apart all fire. After a further 1.2 seconds a fifth tap fires
            // too, making five Fire50MM lines.
            h.Do("tap", "wait 0.6", "tap", "wait 0.6", "tap", "wait 0.6", "tap");
            Assert.Equal(4, h.Count("SOUND: Fire50MM"));
            h.Do("wait 1.2", "tap");
            Assert.Equal(5, h.Count("SOUND: Fire50MM"));

            // Holding fire with the 30MM for three seconds fires six to eight rounds and leaves
            // the crosshair on a cooldown sprite. A tap one second later fires nothing, and a tap
            // 1.5 seconds after that fires once.
            h.Do("swipe left", "hold 3");
            Assert.StartsWith("30MMCoolDown", h.Find("30MMCrosshair").GetComponent<Image>().sprite.name);
            int fired = h.Count("SOUND: Fire30MM");
            Assert.InRange(fired, 6, 8);
            h.Do("wait 1", "tap");
            Assert.Equal(fired, h.Count("SOUND: Fire30MM"));
            h.Do("wait 1.5", "tap");
            Assert.Equal(fired + 1, h.Count("SOUND: Fire30MM"));

            // Back on the 50MM, shooting a civilian counts as a civilian kill and prints
            // CiviKilled.
            h.Do("swipe right", "wait 1.5", "look Civilian(Clone)", "tap", "wait 1.5");
            Assert.True(Data.CurrentAmountOfCivisKilled >= 1);
            Assert.Contains("SOUND: CiviKilled", h.Output);

            // Blast radius 10 with a full-damage core of 2: a tank (6 hp) just outside the core
            // loses 5 * 7.8 / 8 = 4 hp.
            Zombie tank = ZombieFactory.Create(ZombiePoolManager.ZombieType.TANK, new Vector3(-150, 0, 30), Quaternion.identity).GetComponent<Zombie>();
            // The blast's centre sits 2.2 units from the tank along x (-147.8 against -150), which
            // is where the 7.8 (10 - 2.2) in the fraction above comes from.
            BulletCollider blast = BulletPoolManager.Instance.Instantiate(BulletPoolManager.BulletType.RADIUS_COLLIDER, new Vector3(-147.8f, 0, 30), Quaternion.identity).GetComponent<BulletCollider>();
            // The sphere collider's radius and damageRadius are set together to 10.
            blast.GetComponent<SphereCollider>().radius = blast.damageRadius = 10f;
            blast.damage = 5;
            blast.damageEffective = 0.2f;
            // A tenth of a second lets the blast reach the tank. 6 - 4 leaves 2 of 6 hp.
            h.Do("wait 0.1");
            Assert.Equal(2f / 6f, tank.GetHealthPercentage(), 3);
        }
    }

    // Four civilians already lost: shooting a fifth ends the round.
    static void LoseRound(HostSession h)
    {
        // Setting the counter directly stands in for four kills, so only the fifth needs a real
        // shot. The 2.5-second wait covers the delay before the game-over screen.
        Data.CurrentAmountOfCivisKilled = 4;
        h.Do("swipe left", "look Civilian(Clone)", "tap", "wait 2.5");
        Assert.NotNull(h.Find("GameOverScreen"));
    }

    [Fact]
    public void J17_GameOverCountsUpAndPlayAgainOrMenuClaimTheCash()
    {
        // The save starts with 100 cash, which the totals below build on.
        using (HostSession h = Desert(s => { Guns(s); s.UpdateCurrency(100); }))
        {
            // One zombie kill before LoseRound, so the summary has nonzero kills and cash.
            h.Do("wait 1", "swipe left", "look NORMAL-0", "tap", "wait 1", "swipe right");
            Assert.True(Data.ZombiesKilled > 0);
            LoseRound(h);
            int killed = Data.ZombiesKilled, cash = Gameplay.Instance.ZombieCash;
            // Five seconds lets the summary count up to its final values. Time reads 0:0 followed
            // by whole seconds, so this expects the round to last under ten seconds, e.g. 7 s
            // reads 0:07.
            h.Do("wait 5");
            Assert.Equal(killed.ToString(), h.Text("GameOverScreen/ZombiesKilled"));
            Assert.Equal("0", h.Text("GameOverScreen/HumansSaved"));
            Assert.Equal("$ " + cash, h.Text("GameOverScreen/Coins"));
            Assert.Equal("0:0" + (int)Data.ElapsedTime, h.Text("GameOverScreen/Time"));
            Assert.Equal((100 + cash).ToString(), h.Text("GameOverScreen/TotalCoins"));
            // In bunker defence neither the double-earnings nor the continue button shows, and the
            // waves line is disabled.
            Assert.Null(h.Find("DoubleEarningsButton"));
            Assert.Null(h.Find("ContinueButton"));
            Assert.False(h.Find("WavesReached").GetComponent<Text>().enabled);

            // Reseeds SpawnController before the reload, so the next round shuffles its zones the
            // same way the first did.
            HostSession.Seed();
            // Play Again writes 100 + cash and HasPlayedRound to the save. Saved reads the file,
            // so this checks what was written, not only what is held in memory.
            h.Do("click PlayAgainButton");
            Assert.Equal(100 + cash, h.Saved().Currency);
            Assert.True(h.Saved().GetBool("HasPlayedRound", false));
            h.Do("click MenuButton", "wait 1.5"); // ignored: one transition at a time
            Assert.Equal(2, GameHost.SceneLoads);
            Assert.Equal(GameScenes.Desert, GameHost.SceneName);

            // The second round is lost straight away, and Menu then adds its cash on top: 100 +
            // first round's cash + second round's cash.
            h.Do("wait 1");
            LoseRound(h);
            int second = Gameplay.Instance.ZombieCash;
            h.Do("click MenuButton", "wait 1.5");
            Assert.Equal(GameScenes.MainMenu, GameHost.SceneName);
            Assert.Equal(100 + cash + second, ZombieSaveManager.Instance.Currency);
        }
    }

    [Fact]
    public void J22_InputRules()
    {
        using (HostSession h = Desert())
        {
            // One counter per static event. The lambdas are kept in variables so that the same
            // instances can be removed in finally.
            int taps = 0, forward = 0, back = 0, down = 0, overridden = 0;
            InputManager.InputDelegate tap = () => taps++, fw = () => forward++, bw = () => back++, dn = () => down++, ov = () => overridden++;
            InputManager.SingleTapEvent += tap;
            InputManager.SwipeForwardEvent += fw;
            InputManager.SwipeBackwardEvent += bw;
            InputManager.SwipeDownEvent += dn;
            try
            {
                InputManager input = InputManager.Instance;
                // A quick tap and a 0.4-second hold each count one tap. A one-second hold is
                // expected to add 27 more, written as 26 + 1, for a total of 29.
                h.Do("wait 0.1", "tap");
                Assert.Equal(1, taps);
                h.Do("hold 0.4");
                Assert.Equal(2, taps);
                h.Do("hold 1");
                Assert.Equal(2 + 26 + 1, taps);
                // Pressing Fire1, moving the pointer 150 pixels and releasing adds no tap, so the
                // count stays 29. The pointer is reset afterwards for the swipes that follow.
                Input.SetButton("Fire1", true);
                h.Do("wait 0.1");
                Input.mousePosition = new Vector3(150, 0, 0);
                Input.SetButton("Fire1", false);
                h.Do("wait 0.1");
                Assert.Equal(29, taps);
                Input.mousePosition = Vector3.zero;

                // These seven inputs must give exactly two each of forward, backward and down
                // events.
                h.Do("key Space", "key Backspace", "key DownArrow", "swipe left", "swipe right", "swipe down", "swipe up");
                Assert.Equal(new[] { 2, 2, 2 }, new[] { forward, back, down });

                // While controls are locked, the three inputs raise forward only once and down not
                // at all.
                input.LockControls();
                h.Do("swipe left", "swipe down", "key Space");
                Assert.Equal(new[] { 3, 2 }, new[] { forward, down });
                input.UnlockControls();
                // With forward and backward swipes disallowed, these three inputs add one backward
                // event and no forward one.
                input.AllowSwipeFW = false;
                input.AllowSwipeBW = false;
                h.Do("swipe left", "swipe right", "key Backspace");
                Assert.Equal(new[] { 3, 3 }, new[] { forward, back });
                // With AllowTap false, the tap is dropped.
                input.AllowTap = false;
                h.Do("tap");
                Assert.Equal(29, taps);

                // With an OverrideTapEvent handler attached, a tap goes to that handler and not to
                // SingleTapEvent.
                input.AllowTap = true;
                InputManager.OverrideTapEvent += ov;
                h.Do("tap");
                Assert.Equal(new[] { 29, 1 }, new[] { taps, overridden });
            }
            finally
            {
                InputManager.SingleTapEvent -= tap;
                InputManager.SwipeForwardEvent -= fw;
                InputManager.SwipeBackwardEvent -= bw;
                InputManager.SwipeDownEvent -= dn;
                InputManager.OverrideTapEvent -= ov;
            }
        }
    }
}
