// The Desert scene (GameScenes.Desert): the bunker at the origin on the desert floor, the gunship
// circling 60 m over it with the player's cameras and HUD, the managers and pools, five sites of
// two spawn zones 32 m out. The parts are public: other levels build the same pieces.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class DesertScene
{
    /// <summary>
    /// Shared by Player's head camera, the gunship's pivot and the end-game camera, so the player's
    /// head sits on the point the gunship circles.
    /// </summary>
    public const float Height = 60f;

    // Also the project settings the levels need: the civilian sensors' layer and the collision matrix
    // (attack triggers never meet their own kind, zombie sensors (Ignore Raycast) meet no sensors,
    // civilian sensors meet civilians only, bullets never meet bullets).
    public static void Register()
    {
        // Layers 8 to 11 get their names in GameHost.Start; this names layer 12, which
        // LevelPrefabs gives to each zombie's CivilianDetection trigger.
        LayerMask.Define(LevelPrefabs.CivilianSensors, "CivilianSensor");
        // Layer 12 stops meeting layers 2, 8 and itself; Civilians (9) is not in the list, so that
        // contact stays.
        foreach (int layer in new[] { LevelPrefabs.Sensors, LevelPrefabs.Zombies, LevelPrefabs.CivilianSensors })
            Physics.IgnoreLayerCollision(LevelPrefabs.CivilianSensors, layer);
        Physics.IgnoreLayerCollision(LevelPrefabs.Sensors, LevelPrefabs.Sensors);
        // Character gives a body's attack triggers its owner's layer, so this pair also keeps a
        // zombie's AttackDistance and Attack triggers off other zombies; the same holds for
        // civilians on the next line.
        Physics.IgnoreLayerCollision(LevelPrefabs.Zombies, LevelPrefabs.Zombies);
        Physics.IgnoreLayerCollision(LevelPrefabs.Civilians, LevelPrefabs.Civilians);
        Physics.IgnoreLayerCollision(LevelPrefabs.Bullets, LevelPrefabs.Bullets);
        // The layer names and collision pairs are global, so they are set here once per
        // GameHost.Start, before any scene is built.
        SceneManager.Register(GameScenes.Desert, Build);
    }

    /// <summary>
    /// The order is needed: Player makes the Gameplay that receives the spawn controller, and
    /// Managers must come before anything that finds "LSPool" by name, as BeachScene does.
    /// </summary>
    static void Build()
    {
        // Agents walk on this floor's collider, and the gunship aims at it through its Terrain
        // layer and tag.
        NavMesh.walkable = Ground("DesertFloor").GetComponent<Collider>();
        Gameplay gameplay = Player("DesertAmbience");
        Managers();
        BunkerSite(Vector3.zero);
        // The burning wreck stands about 10 m from the bunker at the origin.
        GameEffects.Build(new Vector3(8, 0, 6));
        // Ring(5, 32, 0, 6) gives five sites at 0°, 72°, 144°, 216° and 288°, two zones each, so
        // 10 zones. Ring(5, 24, 36) gives five prepopulating points, and [..4] drops the one at
        // 324°. With 6, zones 0 to 5 (the first three sites) serve survival's zombies and zones 6
        // to 9 its civilians.
        gameplay.spawnController = Spawns(Ring(5, 32f, 0f, 6f), Ring(5, 24f, 36f)[..4], 6);
    }

    // Sites evenly round the bunker, radius out; with a spread, two zones a site, that far either side.
    public static Vector3[] Ring(int sites, float radius, float startDegrees, float spread = 0f)
    {
        // Points come site by site, the +side zone before the −side one; zero sites gives an empty
        // array.
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < sites; i++)
        {
            // Degrees to radians. Angle 0 points north (+z) and 90 points east (+x), since x takes
            // the sine and z the cosine.
            float a = (startDegrees + i * 360f / sites) * (float)System.Math.PI / 180f;
            // side is the unit tangent to the circle times spread, so a site's two zones sit along
            // the ring, not inward and outward. For Ring(5, 32, 0, 6) the first site is at (0, 0,
            // 32), and its zones are at (6, 0, 32) and (−6, 0, 32). With spread 0, side is zero
            // and only one point is added.
            Vector3 at = new Vector3(radius * Mathf.Sin(a), 0, radius * Mathf.Cos(a)), side = new Vector3(Mathf.Cos(a), 0, -Mathf.Sin(a)) * spread;
            points.Add(at + side);
            if (spread > 0f)
                points.Add(at - side);
        }
        return points.ToArray();
    }

    // The floor the gunship aims at: top at y 0, on the Terrain layer, tagged Terrain; 400 m square,
    // centred z metres north.
    public static GameObject Ground(string name, float z = 0f)
    {
        // The 10 m high box is centred 5 m down. With BeachScene's z values, the sand at −172
        // spans z −372 to 28 and the sea at 228 spans z 28 to 428, so the two meet at the shore.
        GameObject ground = SceneKit.Make(name, null, new Vector3(0, -5, z));
        ground.layer = LevelPrefabs.Terrain;
        ground.tag = "Terrain";
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 10, 400);
        ground.AddComponent<Renderer>();
        return ground;
    }

    // The player's side: head camera with HUD and the zoom camera, the gunship and its weapons in
    // fire-state order, Gameplay, input, tutorial manager and the end-game camera's game over screen.
    public static Gameplay Player(string ambience)
    {
        // GameHost's turn and look commands turn this camera through Camera.main, which is why it
        // carries the MainCamera tag.
        GameObject cam = SceneKit.Make("Main Camera", null, new Vector3(0, Height, 0));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // This fader goes to Gameplay; the end-game camera gets its own fader below.
        LSScreenFader fader = cam.AddComponent<LSScreenFader>();

        // The HUD is a child 1 m in front of the head, so it turns with the head.
        GameObject hud = SceneKit.Make("HUD", cam, new Vector3(0, 0, 1));
        Image wideHud = SceneKit.Image("WideHUD", hud, Color.white);
        wideHud.sprite = SceneKit.Asset<Sprite>("WideHUD");
        GameObject warning = SceneKit.Text("ZombieWarning", hud, "WARNING: ZOMBIES NEAR THE BUNKER").gameObject;
        warning.SetActive(false);
        // The last argument false makes the wave-intro group start inactive.
        CanvasGroup intro = SceneKit.Make<CanvasGroup>("WaveIntro", hud, false);

        // The zoom camera is a child of the head camera, so it follows the head's aim.
        CameraZoom zoom = SceneKit.Make<Camera>("ZoomCamera", cam).gameObject.AddComponent<CameraZoom>();
        // The render target and the zoom HUD start inactive. Gameplay lists zoomHud in
        // zoomedInGOs, and CameraZoom holds the render target.
        GameObject renderTarget = SceneKit.Make("RenderTarget", cam, new Vector3(0, 0, 1), false);
        renderTarget.AddComponent<Renderer>();
        GameObject zoomHud = SceneKit.Make("ZoomHUD", cam, new Vector3(0, 0, 1), false);
        SceneKit.Set(zoom, "UIRenderTarget", renderTarget);
        SceneKit.Set(zoom, "zoomValueText", SceneKit.Text("ZoomValue", zoomHud, ""));
        SceneKit.Set(zoom, "weaponText", SceneKit.Text("WeaponName", zoomHud, ""));
        SceneKit.Set(zoom, "wideHUD", wideHud);

        // The hit icons go in the zoom HUD, so they can only show while zoomed in. HitIcon makes
        // each one fully transparent at first.
        ZDHitUIPanel hits = SceneKit.Make<ZDHitUIPanel>("HitPanel", hud);
        hits.HUD = zoomHud;
        hits.walkerUI = HitIcon("WalkerHit", zoomHud);
        hits.jumperUI = HitIcon("JumperHit", zoomHud);
        hits.TankUI = HitIcon("TankHit", zoomHud);

        // The pivot is the head camera's own position, so the gunship circles the point the player
        // looks down from.
        AC_130 drone = SceneKit.Make<AC_130>("AC_130");
        drone.gameObject.AddComponent<Renderer>();
        SceneKit.Set(drone, "pivotPosition", new Vector3(0, Height, 0));
        SceneKit.Set(drone, "turret", SceneKit.Make("Turret", drone.gameObject));
        // Each weapon is a child of the gunship. Only 30MM is built as SmallCalWeapon. Each
        // weapon's name also picks its fire clip ("Fire" + name) and its crosshair frames.
        SceneKit.Set(drone, "weapons", new Weapon[] {
            Gun<Weapon>(drone.gameObject, "HellFire", Weapon.WeaponType.HELL_FIRE_MISSILE, zoomHud),
            Gun<Weapon>(drone.gameObject, "50MM", Weapon.WeaponType.L_CAL_GUN, zoomHud),
            Gun<SmallCalWeapon>(drone.gameObject, "30MM", Weapon.WeaponType.S_CAL_GUN, zoomHud) });

        Gameplay gameplay = SceneKit.Make<Gameplay>("Gameplay");
        gameplay.screenFader = fader;
        SceneKit.Set(gameplay, "zoomedInGOs", new[] { zoomHud });
        SceneKit.Set(gameplay, "zombieWideWarningGO", warning);
        gameplay.civiKilledClips = new[] { SceneKit.Clip("CiviKilled1", 1.5f), SceneKit.Clip("CiviKilled2", 1.5f) };
        // This source gets no clip of its own; the civilian-killed clips are handed over
        // separately in civiKilledClips.
        gameplay.civiKilledSource = Sound("CiviKilledAudio", gameplay.gameObject, null);
        gameplay.waveIntroRoot = intro;
        gameplay.waveInfo = SceneKit.Text("WaveInfo", intro.gameObject, "");
        // The ambience name differs per level ("DesertAmbience", "BeachAmbience"), and the clip is
        // made 30 s long.
        gameplay.introAudio = Sound("IntroAudio", gameplay.gameObject, SceneKit.Clip(ambience, 30f));
        SceneKit.Make<InputManager>("InputManager");
        // BeachScene finds this object by the name "TutorialManager" and deactivates it, so the
        // name must stay.
        SceneKit.Make<ZDTutorialManager>("TutorialManager");

        // Made inactive at the gunship's height. It also carries the MainCamera tag, and Gameplay
        // is given it as endGameCamera.
        GameObject end = SceneKit.Make("EndGameCamera", null, new Vector3(0, Height, 0), false);
        end.tag = "MainCamera";
        end.AddComponent<Camera>();
        // The game-over screen is inactive and sits 3 m in front of the end camera.
        GameOverScreen over = SceneKit.Make<GameOverScreen>("GameOverScreen", end, false);
        over.transform.localPosition = new Vector3(0, 0, 3);
        // Each pair maps a GameOverScreen field to the name of the Text made for it; there are six
        // texts.
        foreach (string[] t in new[] { new[] { "zombiesKilledText", "ZombiesKilled" }, new[] { "humansSavedText", "HumansSaved" },
            new[] { "coinsText", "Coins" }, new[] { "timeText", "Time" }, new[] { "totalUsercoin", "TotalCoins" }, new[] { "wavesReached", "WavesReached" } })
            SceneKit.Set(over, t[0], SceneKit.Text(t[1], over.gameObject, ""));
        SceneKit.Button("PlayAgainButton", over.gameObject, over.OnPlayAgainBtnClicked, "PLAY AGAIN");
        SceneKit.Button("MenuButton", over.gameObject, over.OnMenuBtnClicked, "MENU");
        // adButton takes the button's GameObject, while continueSurvivalButton on the next line
        // takes the Button component itself.
        SceneKit.Set(over, "adButton", SceneKit.Button("DoubleEarningsButton", over.gameObject, over.OnDoubleEarnings, "DOUBLE EARNINGS").gameObject);
        SceneKit.Set(over, "continueSurvivalButton", SceneKit.Button("ContinueButton", over.gameObject, over.OnContinueSurvival, "CONTINUE"));
        SceneKit.Set(over, "screenFader", end.AddComponent<LSScreenFader>());
        SceneKit.Set(gameplay, "endGameCamera", end);
        SceneKit.Set(gameplay, "gameOverScreen", over.gameObject);
        return gameplay;
    }

    /// <summary>
    /// White with alpha 0, so the icon is invisible until its colour is changed; the sprite asset
    /// has the same name as the object.
    /// </summary>
    static Image HitIcon(string name, GameObject parent)
    {
        Image icon = SceneKit.Image(name, parent, new Color(1, 1, 1, 0));
        icon.sprite = SceneKit.Asset<Sprite>(name);
        return icon;
    }

    // A gunship weapon with its crosshair (a sprite animation in the zoomed HUD, shown when chosen).
    static Weapon Gun<T>(GameObject drone, string name, Weapon.WeaponType type, GameObject hud) where T : Weapon, new()
    {
        // The constraint lets one helper build both Weapon and SmallCalWeapon. The return type is
        // Weapon either way, so the result fits in the weapons array.
        T gun = SceneKit.Make<T>(name, drone);
        SceneKit.Set(gun, "weaponType", type);
        gun.soundFired = SceneKit.Clip("Fire" + name, 0.4f);
        Image cross = SceneKit.Image(name + "Crosshair", hud, Color.white);
        // Crosshairs start inactive, since only the chosen weapon's should show.
        cross.gameObject.SetActive(false);
        SpriteAnimationManager anim = cross.gameObject.AddComponent<SpriteAnimationManager>();
        SceneKit.Set(anim, "image", cross);
        List<SpriteAnimation> anims = new List<SpriteAnimation>();
        foreach (string clip in new[] { "Static", "Shoot", "LastShot", "CoolDown", "Fire" })
        {
            SpriteAnimation a = new SpriteAnimation();
            SceneKit.Set(a, "name", clip);
            SceneKit.Set(a, "loop", clip == "Static");
            // At the default 24 frames a second; the clips the weapons pace (speed 1/delay, 1/reload,
            // 1/heat time) last 1 s at speed 1.
            bool paced = clip == "Shoot" || clip == "CoolDown" || clip == "Fire";
            // Frames are the assets name + clip + index; for example the 50MM Shoot clip uses
            // "50MMShoot0" to "50MMShoot23". Static has 1 frame, the paced clips have 24, and
            // LastShot has 8.
            SceneKit.Set(a, "spriteFrames", LevelPrefabs.Frames(name + clip, clip == "Static" ? 1 : paced ? 24 : 8));
            anims.Add(a);
        }
        SceneKit.Set(anim, "animations", anims);
        SceneKit.Set(gun, "crosshairAnimaton", anim);
        return gun;
    }

    static AudioSource Sound(string name, GameObject parent, AudioClip clip)
    {
        // playOnAwake is off, so a source only sounds when played; the clip may be null, as with
        // the civilian-killed source.
        AudioSource source = SceneKit.Make<AudioSource>(name, parent);
        source.playOnAwake = false;
        source.clip = clip;
        return source;
    }

    // Round data, hit sounds, effects, and the pools with their prefabs.
    public static void Managers()
    {
        // Made first, since every pool manager below is handed this same LSPool, and BeachScene
        // later finds it by name.
        LSPool pool = SceneKit.Make<LSPool>("LSPool");
        SceneKit.Make<ZombieData>("ZombieData");
        ButtonAudio buttons = SceneKit.Make<ButtonAudio>("ButtonAudio");
        SceneKit.Set(buttons, "acceptedSound", SceneKit.Clip("Accepted", 0.5f));
        SceneKit.Set(buttons, "deniedSound", SceneKit.Clip("Denied", 0.5f));
        // GameFX and the particle pool (below) each call LevelPrefabs.Particles for ZombieDeathFX,
        // so they hold two separate prefabs.
        SceneKit.Make<GameFXController>("GameFX").zombieDeathPrefab = LevelPrefabs.Particles("ZombieDeathFX", 2f);

        ParticlePoolManager particles = Pool<ParticlePoolManager>("ParticlePool", pool);
        SceneKit.Set(particles, "m_30mmExplosionPrefab", LevelPrefabs.Particles("30mmExplosion", 1f));
        SceneKit.Set(particles, "m_50mmExplosionPrefab", LevelPrefabs.Particles("50mmExplosion", 1.5f));
        SceneKit.Set(particles, "m_MissileExplosionPrefab", LevelPrefabs.Particles("MissileExplosion", 2f));
        SceneKit.Set(particles, "m_ZombieDeathFXPrefab", LevelPrefabs.Particles("ZombieDeathFX", 2f));
        SceneKit.Set(particles, "m_CiviDeathFXPrefab", LevelPrefabs.Particles("CiviDeathFX", 2f));

        BulletPoolManager bullets = Pool<BulletPoolManager>("BulletPool", pool);
        // One blast prefab is shared by the bullet pool and all four bullet prefabs.
        GameObject blast = LevelPrefabs.Blast();
        SceneKit.Set(bullets, "m_RadiusColliderPrefab", blast);
        // The last two arguments are damage and blast radius: 25MM deals 1 within 3 m, 45MM 2
        // within 5 m, the HellFire missile 6 within 10 m, the cluster bomblet 2 within 4 m.
        SceneKit.Set(bullets, "m_25MMPrefab", LevelPrefabs.Bullet<Bullet>("25MM", ParticlePoolManager.ParticleType.SM_EXPLOSION, SceneKit.Clip("Explosion30MM", 1f), blast, 1, 3f));
        SceneKit.Set(bullets, "m_45MMPrefab", LevelPrefabs.Bullet<Bullet>("45MM", ParticlePoolManager.ParticleType.MD_EXPLOSION, SceneKit.Clip("Explosion50MM", 1.5f), blast, 2, 5f));
        SceneKit.Set(bullets, "m_HellFireMissilePrefab", LevelPrefabs.Bullet<HellFireMissile>("HellFireMissile", ParticlePoolManager.ParticleType.LG_EXPLOSION, SceneKit.Clip("ExplosionHellfire", 2f), blast, 6, 10f));
        SceneKit.Set(bullets, "m_MiniClusterBombPrefab", LevelPrefabs.Bullet<MiniClusterBombBullet>("MiniClusterBomb", ParticlePoolManager.ParticleType.SM_EXPLOSION, SceneKit.Clip("ExplosionBomblet", 1f), blast, 2, 4f));

        ZombiePoolManager zombies = Pool<ZombiePoolManager>("ZombiePool", pool);
        // One death clip is shared by all three zombie prefabs.
        AudioClip death = SceneKit.Clip("ZombieDeath", 1f);
        SceneKit.Set(zombies, "m_NormalZombiePrefab", LevelPrefabs.Zombie(ZombiePoolManager.ZombieType.NORMAL, death));
        SceneKit.Set(zombies, "m_ZombieJumperPrefab", LevelPrefabs.Zombie(ZombiePoolManager.ZombieType.JUMPER, death));
        SceneKit.Set(zombies, "m_ZombieTankPrefab", LevelPrefabs.Zombie(ZombiePoolManager.ZombieType.TANK, death));
        SceneKit.Set(Pool<CivilianPoolManager>("CivilianPool", pool), "m_CivilianPrefab",
            LevelPrefabs.Civilian(SceneKit.Clip("Scream1", 1.2f), SceneKit.Clip("Scream2", 1.2f), SceneKit.Clip("Scream3", 1.2f)));
    }

    static T Pool<T>(string name, LSPool pool) where T : PoolManager, new()
    {
        // Pool managers are root objects, each pointing at the shared LSPool through m_pool.
        T manager = SceneKit.Make<T>(name);
        SceneKit.Set(manager, "m_pool", pool);
        return manager;
    }

    // The bunker with the insta-clear target hovering over it, the NavTarget every agent walks to
    // (where civilians are saved) and the zombie warning zone (a box scaled down like the model's).
    public static void BunkerSite(Vector3 at)
    {
        // The bunker goes at the given point. The insta-clear target hangs 8 m above it as its
        // child, so it moves with the bunker.
        Bunker bunker = SceneKit.Make<Bunker>("Bunker");
        bunker.transform.position = at;
        bunker.gameObject.AddComponent<Renderer>();
        GameObject target = SceneKit.Make("InstaKillTarget", bunker.gameObject, new Vector3(0, 8, 0));
        target.AddComponent<Renderer>();
        SphereCollider hitZone = target.AddComponent<SphereCollider>();
        hitZone.isTrigger = true;
        hitZone.radius = 3f; // wider than a 300 m/s round's 6 m physics step, so no gun steps over it
        SceneKit.Set(target.AddComponent<InstaClearTarget>(), "InstantClearPrefab", LevelPrefabs.InstantClear());
        SceneKit.Set(bunker, "instaClearTarget", target);

        // NavTarget is placed at the point but not parented to the bunker. Its trigger is 4 m
        // square and reaches from the ground (y 0) to 2 m up, because its centre is at y 1 and it
        // is 2 m tall.
        GameObject nav = SceneKit.Make("NavTarget", null, at);
        BoxCollider end = nav.AddComponent<BoxCollider>();
        end.isTrigger = true;
        end.center = new Vector3(0, 1, 0);
        end.size = new Vector3(4, 2, 4);
        nav.AddComponent<BunkerEndDetector>();

        BunkerDetection detection = SceneKit.Make<BunkerDetection>("BunkerDetection");
        detection.transform.position = at;
        // The proximity box's size in the world is its collider's size times 0.005.
        detection.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
        detection.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        SceneKit.Set(detection, "soundZombieWithinProximity", SceneKit.Clip("ZombieProximityAlarm", 2f));
    }

    // SpawnController with an inactive spawn zone at each point (civilians or zombie waves; the
    // first survivalZombieZones also serve survival's zombies, the rest its civilians) and the
    // prepopulating zones under the pregame root, which zombies also wander to.
    public static SpawnController Spawns(Vector3[] points, Vector3[] prepop, int survivalZombieZones)
    {
        // Each zone's wave timer delay is set to 20 s. Zone makes each one inactive, because the
        // controller's object is active.
        SpawnController spawns = SceneKit.Make<SpawnController>("SpawnController");
        List<SpawnZone> zones = new List<SpawnZone>();
        for (int i = 0; i < points.Length; i++)
        {
            SpawnZone zone = Zone("SpawnZone" + i, spawns.gameObject, points[i]).gameObject.AddComponent<SpawnZone>();
            SceneKit.Set(zone, "waveTimerDelay", 20f);
            zones.Add(zone);
        }
        // The pregame root is inactive. Zone makes the prepopulating zones under it active
        // themselves, so they run once the root is turned on.
        spawns.pregameSpawnRoot = SceneKit.Make("PregameSpawns", spawns.gameObject, false);
        spawns.prepopulatingZones = new List<ZDWaveSpawner>();
        for (int i = 0; i < prepop.Length; i++)
            spawns.prepopulatingZones.Add(Zone("PrepopZone" + i, spawns.pregameSpawnRoot, prepop[i]));
        SceneKit.Set(spawns, "spawnZones", zones.ToArray());
        // GetRange throws if survivalZombieZones is above the number of points. The civilian range
        // takes everything after it, so zombie and civilian zones never overlap and together cover
        // every zone.
        spawns.zombieSpawns = zones.GetRange(0, survivalZombieZones);
        spawns.civilianSpawns = zones.GetRange(survivalZombieZones, zones.Count - survivalZombieZones);
        return spawns;
    }

    static ZDWaveSpawner Zone(string name, GameObject parent, Vector3 at)
    {
        // A zone is active exactly when its parent is inactive, so it is held back by either its
        // own flag or its parent's, and never by both.
        GameObject zone = SceneKit.Make(name, parent, at, !parent.activeSelf);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Trigger box 10 m square and 2 m tall, centred on the point.
        box.size = new Vector3(10, 2, 10);
        return zone.AddComponent<ZDWaveSpawner>();
    }
}
