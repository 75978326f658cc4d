/*
 * Drives a zoom camera that renders to a UI target. While enabled it listens for the gameplay zoom
 * event, chooses a field-of-view target and HUD text from the current fire state, and eases toward
 * that target every frame. The wide state hides the target and disables this camera; each weapon
 * state enables it, cuts the main camera's far clip and fades the wide HUD out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraZoom : MonoBehaviour {
 
    #region member variables

    [SerializeField] private GameObject UIRenderTarget;
    [SerializeField] private Text zoomValueText;
    [SerializeField] private Text weaponText;
    [SerializeField] private Image wideHUD;

    Camera renderTargetCamera;

    /// <summary>
    /// Field-of-view targets in degrees; smaller values zoom in further.
    /// </summary>
    const float ZoomWide = 60.0f;
    const float ZoomHellFire = 28.0f;
    float Zoom45MM = 20.0f;
    float Zoom25MM = 8.0f;
    float zoomTarget;
    Gameplay.State current;

    #endregion member variables

    #region monobehaviour callbacks

    void Start()
    {
        zoomTarget = ZoomWide;
        renderTargetCamera = gameObject.GetComponent<Camera>();
        renderTargetCamera.fieldOfView = ZoomWide;
        
        // Starts disabled; UpdateZoom enables it once a weapon state is chosen.
        renderTargetCamera.enabled = false;
    }

 
	void OnEnable()
    {
		Gameplay.OnZoomUpdated += UpdateZoom;
	}

	void OnDisable()
    {
		Gameplay.OnZoomUpdated -= UpdateZoom;
	}

   	void Update()
	{
		// Each frame closes a 2*deltaTime share of the remaining gap, an exponential ease: at 60
		// fps going from 60 to 20, the first step is about 40*0.033 = 1.33 degrees.
		float zoomVelocity = (zoomTarget - renderTargetCamera.fieldOfView) * Time.deltaTime * 2.0f;
		renderTargetCamera.fieldOfView += zoomVelocity;
	}
   
    private void UpdateZoom()
    {
        // Turned on first so every weapon case leaves it on; only the wide case turns it back off.
        UIRenderTarget.SetActive(true);
        switch(Gameplay.Instance.CurrentFireState)
        {
            case Gameplay.State.WIDE:
                zoomTarget = CameraZoom.ZoomWide;
                // Wide snaps the field of view at once instead of easing toward it.
                renderTargetCamera.fieldOfView = CameraZoom.ZoomWide;
                Camera.main.farClipPlane = 1000;
                UIRenderTarget.SetActive(false);
                weaponText.text = string.Empty;
                wideHUD.CrossFadeAlpha(1, 1, true);
                renderTargetCamera.enabled = false;
             
                break;
            case Gameplay.State.HELL_FIRE:
                zoomTarget = CameraZoom.ZoomHellFire;
                Camera.main.farClipPlane = 1.2f;
                zoomValueText.text = "35%";
                weaponText.text = "Hellfire";
                wideHUD.CrossFadeAlpha(0, 1, true);
                renderTargetCamera.enabled = true;

                break;
            case Gameplay.State.FORTY_MM:
                zoomTarget = Zoom45MM;
                Camera.main.farClipPlane = 1.2f;
                zoomValueText.text = "60%";
                weaponText.text = "50MM";
                wideHUD.CrossFadeAlpha(0, 1, true);
                renderTargetCamera.enabled = true;
               
                break;
            case Gameplay.State.TWENTY_FIVE_MM:
                zoomTarget = Zoom25MM;
                Camera.main.farClipPlane = 1.2f;
                zoomValueText.text = "100%";
                weaponText.text = "30MM";
                wideHUD.CrossFadeAlpha(0, 1, true);
                renderTargetCamera.enabled = true;
              
                break;
        }
    }

    #endregion monobehaviour callbacks
}
