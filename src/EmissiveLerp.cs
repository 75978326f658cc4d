/*
 * In Awake, an endless ping-pong iTween tween between minEmissive and maxEmissive is started over
 * lerpDur seconds. The tween calls SetEmissive by name each update to make the mesh's emission
 * color pulse.
 */
using UnityEngine;

public class EmissiveLerp : MonoBehaviour {
    private SkinnedMeshRenderer rend;
    public float lerpDur = 1.0f;

    public Color minEmissive = Color.black;
    public Color maxEmissive = Color.red;

    void Awake () {
        rend = GetComponent<SkinnedMeshRenderer>();
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", minEmissive,
            "to", maxEmissive,
            "onupdatetarget", gameObject,
            "onupdate", "SetEmissive",
            "time", lerpDur,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeInOutQuad
        ));
    }

    /// <summary>
    /// Reading rend.material gives this renderer its own material instance, so renderers that share
    /// the material do not pulse with it.
    /// </summary>
    private void SetEmissive(Color color) {
        rend.material.SetColor("_EmissionColor", color);
    }
}
