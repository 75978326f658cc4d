/*
 * Fades a renderer's material color and emission to black over dropDur seconds with an iTween
 * tween, and Reset puts the starting colors back. Awake records the original colors. OnEnable
 * resets them and, if fadeOnEnable is set, starts the fade, so reused objects start from full
 * color. isFading gates the tween callback, so tween updates after a Reset leave the material
 * unchanged.
 */
using UnityEngine;

public class HeatDropMaterial : MonoBehaviour {

	private Material mat;
	public Renderer rend;

	public bool fadeOnEnable = false;

	private Color originalColor;
	private Color originalEmissive;
	private Color currentColor;
	private bool isFading = false;

	public float dropDur = 1.0f;

	void Awake() {
		mat = rend.material;
		originalColor = mat.color;
		originalEmissive = mat.GetColor("_EmissionColor");
		currentColor = originalColor;
	}

	private void OnEnable() {
		Reset();
		if (fadeOnEnable) {
			FadeOut();
		}
	}

	public void Reset() {
		rend.material.color = originalColor;
		rend.material.SetColor("_EmissionColor", originalEmissive);
		currentColor = originalColor;
		isFading = false;
	}

	public void FadeOut() {
		isFading = true;
		// Each fade starts from originalColor, not currentColor. The emission is driven with that
		// same color rather than with originalEmissive.
		iTween.ValueTo(gameObject, iTween.Hash(
		    "from", originalColor,
		    "to", Color.black,
		    "onupdatetarget", gameObject,
		    "onupdate", "UpdateMaterialColor",
		    "time", dropDur,
		    "easetype", iTween.EaseType.easeInOutQuad
		));
	}

	private void UpdateMaterialColor(Color color) {
		if (isFading) {
			rend.material.color = color;
			rend.material.SetColor("_EmissionColor", color);
			currentColor = color;
		}

	}
}
