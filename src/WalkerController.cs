/*
 * Runs a jump scare with a zombie model once a round has been played. Start schedules Scare after
 * a random delay. Scare waits until the camera yaw leaves the range of 150 to 260 degrees, then
 * shows the model. When Update sees the yaw back in that range, it schedules MoveIn once. MoveIn
 * plays the scare, records wasJumped and leads into a fade to the main menu.
 */
using UnityEngine;

public class WalkerController : MonoBehaviour {
	public GameObject walkerModel;
	public AudioSource sounds;
	public AudioSource soundsScare;
	public AudioSource soundManFear;
	public Animator anim;
	public LSScreenFader screenFader;

	private bool onehit;

	public float percentChanceShow = 0.1f;

	void Start() 
	{
		if(ZombieSaveManager.Instance.GetBool("HasPlayedRound", false))
        {
            // The roll is from 1 to 100, so the default percentChanceShow of 0.1 never passes it.
            // In that case only a player with no wasJumped key gets the scare. A value of 5 gives
            // about a 4% chance.
            if (Random.Range(1f, 100f) <= percentChanceShow || PlayerPrefs.HasKey("wasJumped") == false)
            {
                Invoke("Scare", Random.Range(10f, 30f));
            }
            else
            {
                Debug.Log("Decided not to show zombie this time around");
            }
        }
	}

	void Scare () {
		if (Camera.main.transform.localEulerAngles.y >= 150f && Camera.main.transform.localEulerAngles.y <= 260f){
			Invoke("Scare", 2f);
		} else {
			walkerModel.SetActive (true);
			sounds.enabled = true;
		}
	}

	void MoveIn () {
		soundManFear.enabled = true;
		soundsScare.enabled = true;
		anim.SetBool ("attackNow", true);

		PlayerPrefs.SetString ("wasJumped", "true");
		PlayerPrefs.Save ();

		Invoke ("ReloadMenu", 1.75f);
	}

	void Update () {
		// onehit makes sure MoveIn is scheduled only once after the model appears.
		if (walkerModel.activeSelf && !onehit) {
			if (Camera.main.transform.localEulerAngles.y >= 150f && Camera.main.transform.localEulerAngles.y <= 260f){
				onehit = true;
				Invoke ("MoveIn", Random.Range (1.5f, 5f));
			}
		}
	}

	void ReloadMenu () {
		// The model is hidden after the fader's fadeTime, while the scene-load fade runs.
		Invoke("HideWalker", screenFader.fadeTime);

		StartCoroutine(UtilityFunctions.FadeOutLoadScene(screenFader, GameScenes.MainMenu, 2f));
	}

	void HideWalker()
    {
		walkerModel.SetActive (false);
	}

	public void ForceShow()
    {
		CancelInvoke ("Scare");
		Invoke("Scare", Random.Range(10f, 30f));
	}
}
