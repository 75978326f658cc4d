/*
 * Flashes a hit icon on the HUD for walker, jumper or tank targets. HitTargetOfType makes the
 * matching Image opaque and starts a one-second iTween fade, whose update callbacks write the
 * alpha back. Update shows each icon only while its alpha is above zero.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class ZDHitUIPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can call HitTargetOfType without holding a reference.
    /// </summary>
    public static ZDHitUIPanel instance;

    void Awake()
    {
        instance = this;
    }
    
	public GameObject HUD;

    public Image walkerUI;
    public Image jumperUI;
    public Image TankUI;

    public void HitTargetOfType(ZombiePoolManager.ZombieType type)
    {
	    if( !HUD.activeSelf )
		    return;

        if (type == ZombiePoolManager.ZombieType.NORMAL)
        {
            walkerUI.color = new Color(1f, 1f, 1f, 1f);
			StartCoroutine( TweenAlpha(this.gameObject, "UpdateWalkerAlpha", "WalkerTween") );
        }
        else if (type == ZombiePoolManager.ZombieType.JUMPER)
        {
            jumperUI.color = new Color(1f,1f,1f, 1f);
			StartCoroutine( TweenAlpha(this.gameObject, "UpdateJumperAlpha", "JumperTween") );
        }
        else if (type == ZombiePoolManager.ZombieType.TANK)
        {
            TankUI.color = new Color(1f,1f,1f,1f);
			StartCoroutine( TweenAlpha(this.gameObject, "UpdateTankAlpha", "TankTween") );
        }
    }

    // Use this for initialization
    void Start()
    {
    }

	private IEnumerator TweenAlpha(GameObject target, string updateName, string tweenName)
	{
		// The fade starts only after the current frame has rendered, so the icon is drawn once at
		// full alpha.
		yield return new WaitForEndOfFrame();
		// iTween calls the update method by its name string, with values running from 1 down to 0
		// over one second. The private Update*Alpha methods must therefore keep their names.
		iTween.ValueTo(target, iTween.Hash(	"from", 1, 
											"to", 0, 
											"name", tweenName, 
											"onupdate", updateName, 
											"onupdatetarget", this.gameObject, 
											"time", 1.0f));		
	}

	private void UpdateWalkerAlpha(float val)
	{
		UpdateAlpha(val, walkerUI);
	}

	private void UpdateJumperAlpha(float val)
	{
		UpdateAlpha(val, jumperUI);
	}

	private void UpdateTankAlpha(float val)
	{
		UpdateAlpha(val, TankUI);
	}

	private void UpdateAlpha(float val, Image icon)
	{
		Color temp = icon.color;
		temp.a = val;
		icon.color = temp;
	}

    // Update is called once per frame
    void Update()
    {
		// While the HUD is hidden, any fading icon is set fully transparent so it does not
		// reappear when the HUD returns.
		if( !HUD.activeSelf )
		{
			if( walkerUI.color.a > 0 )
				walkerUI.color = new Color(1f, 1f, 1f, 0f);
			if( jumperUI.color.a > 0 )
				jumperUI.color = new Color(1f, 1f, 1f, 0f);
			if( TankUI.color.a > 0 )
				TankUI.color = new Color(1f, 1f, 1f, 0f);
			return;
		}
		

		walkerUI.gameObject.SetActive(walkerUI.color.a > 0);
		jumperUI.gameObject.SetActive(jumperUI.color.a > 0);
		TankUI.gameObject.SetActive(TankUI.color.a > 0);

    }
}
