// Scene effects no other builder places: a burning wreck by the bunker whose flames are a
// sprite sheet stepped by AnimateMaterialOffset (its second material, 2 rows of 4 frames).
using UnityEngine;

public static class GameEffects
{
    public static void Build(Vector3 at)
    {
        GameObject wreck = SceneKit.Make("BurningWreck", null, at);
        wreck.AddComponent<Renderer>().sharedMaterials = new[] { LevelPrefabs.Paint("Wreck", Color.black), LevelPrefabs.Paint("FlameSheet", Color.white) };
        AnimateMaterialOffset flames = wreck.AddComponent<AnimateMaterialOffset>();
        flames.numRows = 2;
        flames.numColumns = 4;
        flames.timeOnFrame = 0.1f;
        flames.materialIdx = 1;
    }
}
