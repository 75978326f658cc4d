using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// J23: the game's effects, in the menu and in the desert, driven through the host.
public class EffectsTests
{
    [Fact]
    public void J23_MenuFlickersSpinsCursorButtonSoundsAndKeptObject()
    {
        using (HostSession h = new HostSession())
        {
            CanvasGroup background = h.Find("Background").GetComponent<CanvasGroup>();
            Light light = h.Find("FlickerLight").GetComponent<Light>();
            Transform ball = h.Find("LoadingBall").transform;
            // The background dips and comes back; the light dims and comes back.
            float minAlpha = 1f, minIntensity = 1.2f;
            bool lightBack = false, alphaBack = false;
            Vector3 ballUp = ball.rotation * Vector3.up;
            for (int i = 0; i < 150; i++)
            {
                h.Do("wait 0.02");
                minAlpha = Math.Min(minAlpha, background.alpha);
                minIntensity = Math.Min(minIntensity, light.intensity);
                lightBack |= minIntensity < 1.1f && light.intensity > (minIntensity + 1.2f) / 2;
                alphaBack |= minAlpha < 0.5f && background.alpha == 1f;
            }
            Assert.InRange(minAlpha, 0.2f, 0.5f);
            Assert.True(lightBack && alphaBack);
            // One degree a frame: 150 frames so far.
            Assert.Equal(Math.Cos(150 * Math.PI / 180), Vector3.Dot(ballUp, ball.rotation * Vector3.up), 3);

            Assert.Null(h.Find("GazeCursor"));
            GazeActiveCursor.Show();
            h.Do("wait 0.02");
            Assert.NotNull(h.Find("GazeCursor"));
            GazeActiveCursor.Instance.ShowAtTime(DateTime.Now.AddSeconds(-4.5));
            h.Do("wait 0.02");
            Assert.Null(h.Find("GazeCursor"));

            // Button sounds come from the pool at the camera; the source goes back when the clip ends and is reused.
            h.Do("gaze UpgradeButton");
            Assert.Contains("SOUND: ButtonHover", h.Output);
            AudioSource hover = Array.Find(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "ButtonHover");
            Assert.Equal(Camera.main.transform.position, hover.transform.position);
            h.Do("wait 0.3");
            Assert.False(hover.gameObject.activeSelf);
            SceneKit.Set(h.Find("MissionButton").GetComponent<ButtonInteractionAudio>(), "playAtLocation", true);
            h.Do("click MissionButton");
            Assert.Contains("SOUND: ButtonClick", h.Output);
            Assert.True(hover.gameObject.activeSelf);
            Assert.Equal(h.Find("MissionButton").transform.position, hover.transform.position);
            Assert.Equal(1f, hover.spatialBlend);
            Assert.Equal(4f, hover.maxDistance);

            GameObject analytics = h.Find("GAv3");
            GameObject menu = h.Find("MenuScreen");
            SceneManager.LoadScene(GameScenes.MainMenu);
            h.Do("wait 0.1");
            Assert.True(menu == null);
            Assert.True(analytics != null && analytics.activeSelf);
        }
    }

    static int Frame(Image image)
    {
        return int.Parse(System.Text.RegularExpressions.Regex.Match(image.sprite.name, @"\d+$").Value);
    }

    [Fact]
    public void J23_DesertPulsesFadesCrosshairParticlesAndSheet()
    {
        using (HostSession h = new HostSession(GameScenes.Desert, s => { s.SetBool("S_CAL_GUNUnlocked", true); s.SetBool("L_CAL_GUNUnlocked", true); }))
        {
            // Zombies' emission pulses between black and red; the wreck's flames step through 8 cells.
            h.Do("wait 0.1");
            Material skin = h.Find("WalkerModel").GetComponent<SkinnedMeshRenderer>().material;
            Material flames = h.Find("BurningWreck").GetComponent<Renderer>().materials[1];
            float low = 1f, high = 0f;
            var cells = new System.Collections.Generic.HashSet<Vector2>();
            for (int i = 0; i < 60; i++)
            {
                h.Do("wait 0.02");
                low = Math.Min(low, skin.GetColor("_EmissionColor").r);
                high = Math.Max(high, skin.GetColor("_EmissionColor").r);
                cells.Add(flames.GetTextureOffset("_MainTex"));
            }
            Assert.True(low < 0.1f && high > 0.9f);
            Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }.SelectMany(x => new[] { new Vector2(x, 0f), new Vector2(x, 0.5f) }).OrderBy(v => v.y).ThenBy(v => v.x),
                cells.OrderBy(v => v.y).ThenBy(v => v.x));

            // A civilian shot with the 50mm fades to black; its next spawn is reset.
            Civilian civ = CivilianPoolManager.Instance.Instantiate(new Vector3(120, 0, -120), Quaternion.identity).GetComponent<Civilian>();
            civ.name = "Shot";
            Color warm = civ.meshRend.material.color;
            h.Do("wait 0.1", "swipe left", "look Shot", "tap", "wait 2");
            Assert.False(civ.IsAlive);
            Assert.Equal(Color.black, civ.meshRend.material.color);
            GameObject burst = h.Find("50mmExplosion(Clone)");
            Assert.True(burst.GetComponent<ParticleSystem>().isPlaying);
            h.Do("wait 1.5");
            Assert.False(burst.activeSelf || burst.GetComponent<ParticleSystem>().isPlaying);
            CivilianPoolManager.Instance.Instantiate(new Vector3(120, 0, -120), Quaternion.identity);
            Assert.True(civ.gameObject.activeSelf);
            Assert.Equal(warm, civ.meshRend.material.color);

            // The pooled blast restarts on the next shot; the 30mm crosshair fills while firing and empties after.
            h.Do("turn 30 60", "tap", "wait 0.5");
            Assert.True(burst.activeSelf && burst.GetComponent<ParticleSystem>().isPlaying);
            h.Do("swipe left", "hold 0.9");
            Image crosshair = h.Find("30MMCrosshair").GetComponent<Image>();
            int full = Frame(crosshair);
            Assert.True(full >= 3);
            h.Do("wait 0.3");
            Assert.InRange(Frame(crosshair), 1, full - 1);

            // A looping clip played backwards wraps from its first frame to its last.
            Image spinner = SceneKit.Image("Spinner", null, Color.white);
            SpriteAnimation spin = new SpriteAnimation();
            SceneKit.Set(spin, "loop", true);
            SceneKit.Set(spin, "spriteFrames", LevelPrefabs.Frames("Spin", 3));
            SpriteAnimationManager spinAnim = spinner.gameObject.AddComponent<SpriteAnimationManager>();
            SceneKit.Set(spinAnim, "image", spinner);
            SceneKit.Set(spinAnim, "animations", new[] { spin });
            h.Do("wait 0.02");
            spinAnim.Speed = -1f;
            var spun = new System.Collections.Generic.HashSet<int>();
            for (int i = 0; i < 15; i++)
            {
                h.Do("wait 0.02");
                spun.Add(Frame(spinner));
            }
            Assert.Equal(new[] { 0, 1, 2 }, spun.OrderBy(f => f));
            // Seed is a flag of its own: Color, Speed and Surface neither hold it nor lose theirs when it is cleared.
            MeshFlags mask = MeshFlags.Color | MeshFlags.Speed | MeshFlags.Surface;
            Assert.False(mask.HasFlag(MeshFlags.Seed));
            Assert.Equal(mask, mask & ~MeshFlags.Seed);

            // GameFXController places its effect where asked.
            GameFXController.Instance.PlayZombieDeath(new Vector3(5, 0, 5));
            Assert.Contains(Engine.AllGameObjects, g => g.name == "ZombieDeathFX(Clone)" && g.transform.position == new Vector3(5, 0, 5));
        }
    }
}
