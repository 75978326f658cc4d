/*
 * Starts the game from the splash scene in a host session and checks the ad flow against a
 * loopback AdServer: campaign download and cache cleanup, the billboard hover report, rewarded and
 * paced game-over ads, a cached campaign list when no server answers, and the store's SKU buttons.
 * Each ad test makes a fresh data directory and server, and passes the server URL to the game
 * through Start. Since replies come in real time, Until steps game time in small waits until a
 * check on the output or the scene holds. PlayToGameOver and WatchAd are shared steps that the J20
 * tests chain within one session.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TortaZa;
using UnityEngine;
using Xunit;

// J20 and J21: ads against the ad server stand-in (in-process, on a free loopback port) and the
// store's buttons against the billing stand-in, driven through the host's menu scene and commands.
public class AdJobTests
{
    /// <summary>
    /// Port 0 makes the system choose a free port; the listener is stopped at once so AdServer or
    /// HttpListener can bind that number next.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static AdServer Server()
    {
        // The campaigns.json copied next to the test assembly is handed to the server together
        // with the port.
        return new AdServer(FreePort(), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "campaigns.json")));
    }

    // From the splash to the menu, the ad code pointed at url (as the host's --ad-server does).
    static HostSession Start(string url, string dataDir)
    {
        // The save callback turns ShowTutorial off, and 16 seconds of game time must bring the
        // splash to the main menu, as the assert below checks.
        HostSession h = new HostSession("Splash", s => s.SetBool("ShowTutorial", false), dataDir);
        GameHost.AdServerUrl = url;
        h.Do("wait 16");
        Assert.Equal(GameScenes.MainMenu, GameHost.SceneName);
        return h;
    }

    static string NewDataDir()
    {
        // A GUID-named temp directory per test keeps one test's cached videos and VARSS.json away
        // from the others; the VARSSv2 folder is made up front so a test can put cache files in it
        // before the game starts.
        string dir = Path.Combine(Path.GetTempPath(), "ads-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, VARSSv2.subdirectory));
        return dir;
    }

    // The server answers in real time: the game runs on until it is seen.
    static void Until(HostSession h, Func<bool> seen)
    {
        // Each pass advances 0.05 s of game time and sleeps 2 ms of real time so the server's
        // answer can arrive; after 10 s of real time the assert fails and prints the host output.
        Stopwatch clock = Stopwatch.StartNew();
        while (!seen())
        {
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out; output:\n" + h.Output);
            h.Do("wait 0.05");
            Thread.Sleep(2);
        }
    }

    // A bunker defence round in the desert that ends with that much cash earned (five civilians lost).
    static void PlayToGameOver(HostSession h, int cash)
    {
        // On the first call the menu is left by button clicks with 1.2 s waits for the
        // transitions; a call made after Play Again may already be in the desert, so the clicks
        // are skipped.
        if (GameHost.SceneName != GameScenes.Desert)
            h.Do("click MissionButton", "wait 1.2", "click BunkerDefenseButton", "wait 1.2", "click DesertButton");
        Until(h, () => GameHost.SceneName == GameScenes.Desert && Gameplay.Instance != null);
        h.Do("wait 1");
        // The cash is set and the civilian toll put at its maximum, then CheckForGameOver is
        // started by name so the round ends without play; the 1.5 s wait lets the game-over screen
        // appear.
        Gameplay.Instance.ZombieCash = cash;
        ZombieData.Instance.CurrentAmountOfCivisKilled = ZombieData.Instance.MaxAmountOfCivisKilled;
        Gameplay.Instance.StartCoroutine("CheckForGameOver");
        h.Do("wait 1.5");
        Assert.NotNull(h.Find("GameOverScreen"));
    }

    // The ad in the theater: countdown, the back button refused until it ends, then the game view back.
    static void WatchAd(HostSession h, string countdownStart)
    {
        // Counts the "Tracking: Start" lines already in the output, so the wait below passes only
        // on a new ad start, not on an earlier ad in the same session.
        int shown = h.Output.Split("Tracking: Start").Length;
        Until(h, () => h.Output.Split("Tracking: Start").Length > shown);
        // While the theater shows there is no main camera, and the countdown starts at the given
        // number: 8 for the rewarded ad and 5 for the ad after the menu button in J20.
        Assert.Null(Camera.main);
        Assert.Equal(countdownStart, h.Text("TheaterCamera/Countdown"));
        // After 2 s the back button is clicked and the theater must still be there; 8.5 s more
        // bring the countdown to 0, and only then does the click close it.
        h.Do("wait 2", "click BackToGame", "wait 0.5");
        Assert.NotNull(h.Find("TheaterCamera"));
        h.Do("wait 8.5");
        Assert.Equal("0", h.Text("TheaterCamera/Countdown"));
        h.Do("click BackToGame", "wait 2.5");
        Assert.Null(h.Find("TheaterCamera"));
        Assert.Equal("EndGameCamera", Camera.main.name);
        // Every progress report must carry this session, the campaign about to play and viewer 0;
        // one Until per report waits for all six, but the order they arrive in is not checked.
        string session = " -> 200 sessionID=" + LucidAds.instance.adMachine.GetSessionID() + " campaignID=" + LucidAds.instance.adMachine.nextAdToPlay.id + " viewerID=0";
        foreach (string report in new[] { "/api/ad/play", "/ad/play/firstQ", "/ad/play/midP", "/ad/play/thirdQ", "/ad/play/complete", "/api/ad/close" })
            Until(h, () => h.Output.Contains("AD SERVER: POST " + report + session));
        // The close report must carry between 20 and 29 eye-tracking samples.
        Assert.Matches("/api/ad/close .* eyeTrackingData=2[0-9] samples", h.Output);
    }

    [Fact]
    public void J20_GameOverAdsRewardedThenPacedSkipThenPlayed()
    {
        using (AdServer server = Server())
        using (HostSession h = Start(server.Url, NewDataDir()))
        {
            // The machine is kept so the end of the test can show that going back to the menu
            // reuses it.
            Until(h, () => LucidAds.instance.IsInitialized());
            VARSSv2 machine = LucidAds.instance.adMachine;
            PlayToGameOver(h, 5);
            // The rewarded ad: after it the cash goes from 5 to 8 and the button is gone.
            h.Do("click DoubleEarningsButton");
            WatchAd(h, "8");
            Assert.Equal(8, Gameplay.Instance.ZombieCash);
            Assert.Null(h.Find("DoubleEarningsButton"));

            // firstAdPlay 1: the first ordinary request is skipped and the button acts at once.
            h.Do("click PlayAgainButton");
            Until(h, () => h.Output.Contains("AD SERVER: POST /api/ad/skip -> 200 sessionID=" + LucidAds.instance.adMachine.GetSessionID()));
            // The 8 cash of the first round is already in the saved currency after Play Again.
            Assert.Equal(8, ZombieSaveManager.Instance.Currency);
            PlayToGameOver(h, 0);
            // The menu button shows the next ad, with a countdown from 5, and then the main menu
            // loads.
            h.Do("click MenuButton");
            WatchAd(h, "5");
            Until(h, () => GameHost.SceneName == GameScenes.MainMenu);
            // The menu's LucidAds copy goes; the kept one keeps its machine (no second launch).
            h.Do("wait 1");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<LucidAds>());
            Assert.Same(machine, LucidAds.instance.adMachine);
            Assert.Single(h.Output.Split('\n'), l => l.Contains("POST /api/launch"));
        }
    }

    [Fact]
    public void J20_LaunchDownloadsVideosDeletesStaleOneAndReportsBillboardHover()
    {
        string dir = NewDataDir();
        // A file that no campaign names is put in the cache before the start; the launch must
        // delete it.
        File.WriteAllText(Path.Combine(dir, "VARSSv2", "old-campaign.mp4"), "stale");
        using (AdServer server = Server())
        using (HostSession h = Start(server.Url, dir))
        {
            // Waits for initialization and for every session entry to have its video downloaded.
            Until(h, () => LucidAds.instance.IsInitialized() && Array.TrueForAll(LucidAds.instance.GetSessionEntries(), e => e.isDownloaded));
            Assert.Contains("AD SERVER: POST /api/launch -> 200 appID=" + MenuAds.AppID + " viewerID=0", h.Output);
            foreach (VARSSv2EntryData entry in LucidAds.instance.GetSessionEntries())
                Assert.Equal(AdServer.VideoBytes, new FileInfo(entry.GetVarssFileLocation()).Length);
            Assert.False(File.Exists(Path.Combine(dir, "VARSSv2", "old-campaign.mp4")));
            // The saved VARSS.json holds the ids of the campaigns from the launch answer.
            string saved = File.ReadAllText(Path.Combine(dir, "VARSSv2", "VARSS.json"));
            Assert.Contains("jeep-tour-360", saved);
            Assert.Contains("energy-drink-2d", saved);

            Until(h, () => h.Find("BillboardImage") != null);
            // A second of gaze on the billboard, followed by a gaze command with no target, must
            // send a hover report naming the billboard campaign.
            h.Do("gaze Billboard", "wait 1", "gaze");
            Until(h, () => h.Output.Contains("AD SERVER: POST /api/hover -> 200 sessionID="
                + LucidAds.instance.adMachine.GetSessionID() + " campaignID=" + MenuAds.BillboardCampaign));

            // The cached videos gone: the player's load error ends the ad unplayed, the reward is given.
            foreach (VARSSv2EntryData entry in LucidAds.instance.GetSessionEntries())
                File.Delete(entry.GetVarssFileLocation());
            PlayToGameOver(h, 5);
            h.Do("click DoubleEarningsButton", "wait 3");
            Assert.Contains("ERROR: mPlayer: Code--MEDIA_ERROR_UNKNOWN", h.Output);
            Assert.Equal("EndGameCamera", Camera.main?.name);
            Assert.Equal(8, Gameplay.Instance.ZombieCash);
            // No play report is sent, since the video never started.
            Assert.DoesNotContain("/api/ad/play", h.Output);
        }

        // Two campaigns of one video URL, a third whose video is missing (404): the launch answered here,
        // as the stand-in names each video by its campaign.
        using (AdServer server = Server())
        using (HttpListener launch = new HttpListener())
        {
            // The launch listener gets its own free port and its URL serves as the ad server URL,
            // while the video URLs still point at the AdServer.
            string url = "http://127.0.0.1:" + FreePort() + "/", video = server.Url + "videos/jeep-tour-360.mp4";
            // entry builds one campaign object of the launch JSON from an id and a video URL, each
            // one Standard2D with a display rate of 5.
            Func<string, string, string> entry = (id, at) => "{\"id\": \"" + id + "\", \"videoURL\": \"" + at + "\", \"adType\": \"Standard2D\", \"displayRate\": 5}";
            byte[] answer = Encoding.UTF8.GetBytes("[" + entry("jeep-tour-360", video) + ", " + entry("jeep-tour-winter", video)
                + ", " + entry("gone", server.Url + "videos/gone.mp4") + "]");
            launch.Prefixes.Add(url);
            launch.Start();
            // Only one request is answered, the launch; GetContextAsync is called just once.
            launch.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write(answer, 0, answer.Length); t.Result.Response.Close(); });
            using (HostSession h = Start(url, NewDataDir()))
            {
                // The log line for the missing video is awaited; then the first two entries, both
                // from one URL, are downloaded and the third is not.
                Until(h, () => h.Output.Contains("LOG: Download Completed: gone"));
                VARSSv2EntryData[] entries = LucidAds.instance.GetSessionEntries();
                Assert.Equal(new[] { true, true, false }, Array.ConvertAll(entries, e => e.isDownloaded));
                // Both entries that share a URL get a full copy of the video file.
                Assert.Equal(AdServer.VideoBytes, new FileInfo(entries[0].GetVarssFileLocation()).Length);
                Assert.Equal(AdServer.VideoBytes, new FileInfo(entries[1].GetVarssFileLocation()).Length);
            }
        }
    }

    [Fact]
    public void J20_WithoutServerCachedListIsUsedAndAdsStayOff()
    {
        string dir = NewDataDir();
        // A cached list of two campaigns whose videos sit at port 1 on loopback.
        JSONWrapperVARSSEntries cached = new JSONWrapperVARSSEntries(2);
        cached[0] = new VARSSv2EntryData { id = "jeep-tour-360", videoURL = "http://127.0.0.1:1/videos/jeep-tour-360.mp4", adType = VARSSv2EntryData.VARSSADUnitType.Standard360, displayRate = 5 };
        cached[1] = new VARSSv2EntryData { id = "energy-drink-2d", videoURL = "http://127.0.0.1:1/videos/energy-drink-2d.mp4", displayRate = 5 };
        File.WriteAllText(Path.Combine(dir, "VARSSv2", "VARSS.json"), JsonUtility.ToJson(cached));
        // Only jeep-tour-360 has a cached file, so only the first entry counts as downloaded.
        File.WriteAllText(Path.Combine(dir, "VARSSv2", "jeep-tour-360.mp4"), "cached");
        // A free port with nothing listening, so the launch request fails.
        using (HostSession h = Start("http://127.0.0.1:" + FreePort() + "/", dir))
        {
            // Waits both for the failure log and for the entries read back from the cached
            // VARSS.json.
            Until(h, () => h.Output.Contains("ERROR: Failed to reach VARSS Server") && LucidAds.instance.GetSessionEntries() != null);
            VARSSv2EntryData[] entries = LucidAds.instance.GetSessionEntries();
            Assert.Equal(new[] { true, false }, Array.ConvertAll(entries, e => e.isDownloaded));
            // Without a launch the ads stay off: no billboard, no double earnings button, and the
            // menu button goes straight to the menu with the 5 cash saved.
            Assert.False(LucidAds.instance.IsInitialized());
            Assert.Null(h.Find("BillboardImage"));
            PlayToGameOver(h, 5);
            Assert.Null(h.Find("DoubleEarningsButton"));
            h.Do("click MenuButton", "wait 1.5");
            Assert.Equal(GameScenes.MainMenu, GameHost.SceneName);
            Assert.Equal(5, ZombieSaveManager.Instance.Currency);
        }
    }

    [Fact]
    public void J21_GetMoreCashListsAButtonASkuAndCheckoutAnswersUnpaid()
    {
        // The save starts with 300 currency; the store is reached through Upgrade and then Get
        // Cash, with 1.2 s waits for the transitions.
        using (HostSession h = new HostSession(save: s => s.UpdateCurrency(300)))
        {
            h.Do("wait 1", "click UpgradeButton", "wait 1.2", "click GetCashButton", "wait 1.2");
            // Each SKU has a button named after it whose label shows the SKU.
            Assert.All(MenuAds.Skus, sku => Assert.Equal(sku, h.Text("IAPPanel/" + sku + "/Label")));
            h.Do("click " + MenuAds.Skus[1], "wait 0.1");
            // The checkout for the second SKU answers unpaid, so the currency stays at 300.
            Assert.Contains("LOG: Store: " + MenuAds.Skus[1] + " not purchased (unpaid)", h.Output);
            Assert.Equal(300, ZombieSaveManager.Instance.Currency);
        }
    }
}
