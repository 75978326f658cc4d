// The level prefabs, built as the editor holds them (assets, never awakened): zombies, jumpers,
// tanks and civilians with their triggers and animator clips, bullets, the blast sphere, particles.
// Built inside a scene build; the pools instantiate them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class LevelPrefabs
{
    /// <summary>
    /// Layer numbers shared by the prefabs and DesertScene's collision pairs; 8 to 11 are named in
    /// GameHost.Start and 12 in DesertScene.Register.
    /// </summary>
    public const int Sensors = 2, Zombies = 8, Civilians = 9, Terrain = 10, Bullets = 11, CivilianSensors = 12;

    public static Material Paint(string name, Color color)
    {
        // The same colour goes to both the base and the emission colour.
        Material m = SceneKit.Asset<Material>(name);
        m.color = color;
        m.SetColor("_EmissionColor", color);
        return m;
    }

    // Body: kinematic rigidbody (a civilian's is made dynamic), box collider from the feet up, nav agent;
    // model child with the animator and its events helper; a health readout over the head.
    static GameObject Character(string name, string tag, int layer, CharacterNavAgent agent, int hp, float speed, float variance)
    {
        // Works on the object the agent component was already added to, and renames it, so the
        // Zombie prefab made as "Zombie" ends up named Walker, Jumper or Tank.
        GameObject go = agent.gameObject;
        go.name = name;
        go.tag = tag;
        go.layer = layer;
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        BoxCollider body = go.AddComponent<BoxCollider>();
        // Centred 0.9 m up and 1.8 m tall, so the box runs from the feet to the top of the head.
        body.center = new Vector3(0, 0.9f, 0);
        body.size = new Vector3(0.8f, 1.8f, 0.8f);
        go.AddComponent<NavMeshAgent>();
        SceneKit.Set(agent, "hp", hp);
        agent.baseSpeed = speed;
        agent.speedVariance = variance;

        GameObject model = SceneKit.Make(name + "Model", go);
        model.AddComponent<SkinnedMeshRenderer>();
        model.AddComponent<AnimationEventsHelper>();
        // The Animator sits on the model child, which is why Clips looks it up with
        // GetComponentInChildren.
        SceneKit.Set(agent, "animatorController", model.AddComponent<Animator>());
        // Both attack triggers start inactive. The attack box is 2 m wide and sits 1 m ahead of
        // the body, inside the 2.4 m attack-distance box.
        agent.attackDistanceCollider = Trigger("AttackDistance", go, layer, 2.4f, false).AddComponent<AttackDistanceTrigger>().gameObject;
        SceneKit.Set(agent, "attackCollider", Trigger("Attack", go, layer, 2f, false, 1f).AddComponent<AttackCollider>().gameObject);

        // The readout is inactive, 2.3 m up, and starts at "100%".
        AgentInfoDisplay info = SceneKit.Make<AgentInfoDisplay>("InfoDisplay", go, false);
        info.transform.localPosition = new Vector3(0, 2.3f, 0);
        SceneKit.Set(info, "hpText", info.gameObject.AddComponent<Text>());
        info.GetComponent<Text>().text = "100%";
        SceneKit.Set(agent, "infoDisplay", info);
        return go;
    }

    // A flat trigger box at chest height (clear of the ground), optionally ahead of the body.
    static GameObject Trigger(string name, GameObject parent, int layer, float width, bool active, float ahead = 0f)
    {
        // The box is 1 m tall and centred 1 m up, so it spans 0.5 to 1.5 m above the feet.
        GameObject go = SceneKit.Make(name, parent, new Vector3(0, 1, ahead), active);
        go.layer = layer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, 1, width);
        return go;
    }

    static Animator Clips(CharacterNavAgent agent)
    {
        Animator anim = agent.GetComponentInChildren<Animator>();
        // The attack loop lasts 1.2 s with events at 0, 0.3 and 0.6 s. The death clip's event
        // comes at 1.4 s, just before the 1.5 s end.
        anim.AddClip("attacking", 1.2f, true, ("OnAttack", 0f), ("OnBeginAttack", 0.3f), ("OnEndAttack", 0.6f));
        anim.AddClipOnFalse("attacking", 1f, ("OnWalk", 0f));
        anim.AddClip("die", 1.5f, false, ("OnAnimationDieComplete", 1.4f));
        return anim;
    }

    public static GameObject Zombie(ZombiePoolManager.ZombieType type, AudioClip death)
    {
        GameObject go = SceneKit.Make("Zombie");
        Zombie z = type == ZombiePoolManager.ZombieType.JUMPER ? go.AddComponent<ZombieJumper>()
            : type == ZombiePoolManager.ZombieType.TANK ? go.AddComponent<ZombieTank>() : go.AddComponent<Zombie>();
        string kind = type == ZombiePoolManager.ZombieType.JUMPER ? "Jumper" : type == ZombiePoolManager.ZombieType.TANK ? "Tank" : "Walker";
        // Hit points: walker 1, jumper 2, tank 6. Tanks also move at 0.8 against the others' 1,
        // all with a variance of 0.2.
        int hp = type == ZombiePoolManager.ZombieType.JUMPER ? 2 : type == ZombiePoolManager.ZombieType.TANK ? 6 : 1;
        Character(kind, Tags.ZOMBIE, Zombies, z, hp, type == ZombiePoolManager.ZombieType.TANK ? 0.8f : 1f, 0.2f);
        z.zombieType = type;
        SkinnedMeshRenderer skin = go.GetComponentInChildren<SkinnedMeshRenderer>();
        SceneKit.Set(z, "skinMeshRenderer", skin);
        SceneKit.Set(z, "blackMaterial", Paint("ZombieBlack", Color.black));
        SceneKit.Set(z, "redMaterial", Paint("ZombieRed", Color.red));
        SceneKit.Set(z, "soundDeath", death);
        skin.gameObject.AddComponent<EmissiveLerp>();
        // Both sensor boxes are active. The 12 m civilian box is on layer 12 and the 6 m neighbour
        // box on layer 2, which sets which bodies each can meet.
        Trigger("CivilianDetection", go, CivilianSensors, 12f, true).AddComponent<CivilianDetectionCollider>();
        Trigger("NeighborDetection", go, Sensors, 6f, true).AddComponent<ZombieNeighborDetection>();

        Animator anim = Clips(z);
        if (type == ZombiePoolManager.ZombieType.JUMPER)
            anim.AddClip("jump", 3f, false, ("OnJump", 0.4f), ("OnJumpLanded", 0.9f), ("OnJumpFinished", 1.1f), ("OnRun", 1.2f), ("OnWalk", 3f));
        if (type == ZombiePoolManager.ZombieType.TANK)
        {
            anim.AddClip("charging", 1f, true, ("OnRun", 0f));
            anim.AddClipOnFalse("charging", 1f, ("OnWalk", 0f));
            // Only tanks get a charge trigger; it is 4 m wide and starts inactive.
            SceneKit.Set(z, "chargeCollider", Trigger("ChargeCollider", go, Sensors, 4f, false).AddComponent<ZombieTankChargeCollider>().gameObject);
        }
        return SceneKit.Prefab(go);
    }

    public static GameObject Civilian(params AudioClip[] screams)
    {
        Civilian c = SceneKit.Make<Civilian>("Civilian");
        // One hit point and a speed of 1.3 with a variance of 0.1. The tag is given as a plain
        // string here, where zombies use Tags.ZOMBIE.
        Character("Civilian", "Civilian", Civilians, c, 1, 1.3f, 0.1f);
        // A dynamic body under gravity: Civilian turns gravity off and zeroes its velocity on landing.
        Rigidbody body = c.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.useGravity = true;
        c.meshRend = c.GetComponentInChildren<SkinnedMeshRenderer>();
        c.meshRend.sharedMaterial = Paint("CivilianWarm", new Color(1f, 0.8f, 0.6f));
        // The heat material works on the same renderer that got the warm paint.
        HeatDropMaterial heat = c.gameObject.AddComponent<HeatDropMaterial>();
        heat.rend = c.meshRend;
        c.screamAudioSource = SceneKit.Make<AudioSource>("Scream", c.gameObject);
        c.screamAudioSource.playOnAwake = false;
        c.screamClips = screams;
        // The clips are added after Character, because the Animator only exists once Character has
        // built the model child.
        Clips(c);
        return SceneKit.Prefab(c.gameObject);
    }

    // A pooled projectile: rigidbody moved by its velocity, small sphere, on the Bullet layer.
    public static GameObject Bullet<T>(string name, ParticlePoolManager.ParticleType fx, AudioClip explosion, GameObject blast, int damage, float radius) where T : Bullet, new()
    {
        T b = SceneKit.Make<T>(name);
        b.gameObject.tag = "Bullet";
        b.gameObject.layer = Bullets;
        // No gravity, so a bullet keeps the velocity it is fired with.
        b.gameObject.AddComponent<Rigidbody>().useGravity = false;
        b.gameObject.AddComponent<SphereCollider>().radius = 0.25f;
        b.gameObject.AddComponent<Renderer>();
        b.particleType = fx;
        b.soundExplosion = explosion;
        SceneKit.Set(b, "bulletColliderPrefab", blast);
        b.Damage = damage;
        SceneKit.Set(b, "damageRadius", radius);
        // Each bullet is given two radii: damageRadius varies per type, while
        // DamageEffectiveRadius is always 0.5.
        SceneKit.Set(b, "DamageEffectiveRadius", 0.5f);
        return SceneKit.Prefab(b.gameObject);
    }

    // The short-lived blast: a trigger sphere whose radius the bullet sets.
    public static GameObject Blast()
    {
        BulletCollider blast = SceneKit.Make<BulletCollider>("RadiusCollider");
        // The sphere's radius is left at its default here, because the bullet sets it.
        blast.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        return SceneKit.Prefab(blast.gameObject);
    }

    public static GameObject Particles(string name, float interval)
    {
        GameObject go = SceneKit.Make(name);
        go.AddComponent<ParticleSystem>();
        // Each effect gets its interval in seconds, from 1 s for the 30mm explosion to 2 s for the
        // missile and deaths.
        SceneKit.Set(go.AddComponent<DestroyInterval>(), "interval", interval);
        return SceneKit.Prefab(go);
    }

    // The insta-clear blast: kills the zombies it reaches in its first moments.
    public static GameObject InstantClear()
    {
        GameObject go = SceneKit.Make("InstantClear");
        go.AddComponent<SphereCollider>().isTrigger = true;
        // A 20 m trigger sphere, well past the bunker's 4 m NavTarget box.
        go.GetComponent<SphereCollider>().radius = 20f;
        go.AddComponent<ParticleSystem>();
        go.AddComponent<InstantClearDetection>();
        return SceneKit.Prefab(go);
    }

    public static List<Sprite> Frames(string name, int count)
    {
        List<Sprite> frames = new List<Sprite>();
        for (int i = 0; i < count; i++)
            frames.Add(SceneKit.Asset<Sprite>(name + i));
        return frames;
    }
}
