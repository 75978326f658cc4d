// The Beach scene (GameScenes.Beach): the Desert scene's parts on the sand (the walkable ground), the
// sea to the north (+z, from the shore at z 28) and the BoatSpawner with its pooled boat and three
// boat zones out at sea, each with its target off the shore. No tutorial here: it runs in the desert.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public static class BeachScene
{
    public static void Register()
    {
        SceneManager.Register(GameScenes.Beach, Build);
    }

    static void Build()
    {
        NavMesh.walkable = DesertScene.Ground("BeachSand", -172f).GetComponent<Collider>();
        DesertScene.Ground("Sea", 228f);
        Gameplay gameplay = DesertScene.Player("BeachAmbience");
        GameObject.Find("TutorialManager").SetActive(false);
        DesertScene.Managers();
        DesertScene.BunkerSite(Vector3.zero);
        SpawnController spawns = DesertScene.Spawns(DesertScene.Ring(8, 32f, 22.5f, 6f).Where(p => p.z < 10f).ToArray(), DesertScene.Ring(4, 20f, 45f), 6);
        gameplay.spawnController = spawns;

        BoatSpawner boats = SceneKit.Make<BoatSpawner>("BoatSpawner");
        SceneKit.Set(boats, "pool", GameObject.Find("LSPool").GetComponent<LSPool>());
        SceneKit.Set(boats, "boatPrefab", Boat());
        SceneKit.Set(boats, "waveTimerDelay", 30f);
        SceneKit.Set(boats, "BoatIncreaseOnEveryWave", 4);
        BoatSpawnZone[] zones = new BoatSpawnZone[3];
        for (int i = 0; i < zones.Length; i++)
        {
            zones[i] = SceneKit.Make<BoatSpawnZone>("BoatZone" + i, boats.gameObject);
            zones[i].transform.position = new Vector3(30 * i - 30, 0, 75);
            zones[i].transform.rotation = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
            SceneKit.Set(zones[i], "targetDestination", SceneKit.Make("BoatTarget" + i, null, new Vector3(30 * i - 30, 0, 30)));
        }
        SceneKit.Set(boats, "boatZones", zones);
        spawns.boatSpawner = boats;
    }

    // The landing craft: its ramp animator on the boat itself (OnEntranceDown once lowered,
    // OnEntranceUp once raised), four seats one behind the other and the beach point ahead.
    static GameObject Boat()
    {
        Boat boat = SceneKit.Make<Boat>("Boat");
        boat.gameObject.AddComponent<Renderer>();
        Animator ramp = boat.gameObject.AddComponent<Animator>();
        ramp.AddClip("dropEntrance", 1.5f, false, ("OnEntranceDown", 1f));
        ramp.AddClipOnFalse("dropEntrance", 1.5f, ("OnEntranceUp", 1f));
        SceneKit.Set(boat, "animatorController", ramp);
        SceneKit.Set(boat, "spawnPoints", Enumerable.Range(0, 4).Select(i => SceneKit.Make("Seat" + i, boat.gameObject, new Vector3(0, 0, -1.2f * i))).ToArray());
        SceneKit.Set(boat, "civiTargetDestination", SceneKit.Make("BeachPoint", boat.gameObject, new Vector3(0, 0, 8)));
        return SceneKit.Prefab(boat.gameObject);
    }
}
