using UnityEngine;

/// <summary>
/// Tank class to assist zombie tank state
/// </summary>
public class ZombieTank : Zombie
{
	//Charging movement support
	[SerializeField]
	private GameObject chargeCollider;
	[SerializeField]
	private Vector2 timeTillChargeRange = new Vector2(5.0f, 10.0f);
	/// <summary>
	/// Overwritten in OnEnable with a random time in timeTillChargeRange.
	/// </summary>
	private float timeTillCharge = 5.0f;
	private float currentTimeTillCharge;
	private const float maxChargeDistance = 10.0f;
	public float chargeDuration = 2.0f;

	protected override void OnEnable()
	{
		base.OnEnable ();

		currentTimeTillCharge = 0.0f;
		timeTillCharge = Random.Range(timeTillChargeRange.x, timeTillChargeRange.y);
	}

	/// <summary>
	/// Add callback events when running for animation
	/// </summary>
	protected override void Start()
	{
		base.Start ();
		this.animsHelper.OnAnimationRun += OnRun;
	}

	protected override void Update ()
	{
		base.Update ();

		if (naveMeshAgent.enabled == false){
			currentTimeTillCharge = 0.0f;
		}
		else{
			// The charge timer only advances while the agent is on, so time spent knocked back or
			// jumping does not count.
			currentTimeTillCharge += Time.deltaTime;
		}

		//Check if we can charge forward
		if (this.isAttacking == false && IsChasing == false && !chargeCollider.activeSelf && currentTimeTillCharge >= timeTillCharge){
			chargeCollider.SetActive(true);
			// Charging gives six times the base nav speed.
			naveMeshAgent.speed = baseSpeed * 6.0f;
			Invoke("OnChargingOver", chargeDuration);
			animatorController.SetBool("charging", true);
		}
	}

	/// <summary>
	/// Stop Charging, reset variables
	/// </summary>
	private void OnChargingOver()
	{
		chargeCollider.SetActive(false);
		naveMeshAgent.enabled = true;
		naveMeshAgent.speed = originalSpeed;

		myRigidBody.isKinematic = true;
		myRigidBody.velocity =  Vector3.zero;

		currentTimeTillCharge = 0.0f;

		animatorController.SetBool("charging", false);
		animatorController.speed = originalSpeed;
	}

	/// <summary>
	/// Check if we have ran into a civilian, if we did, kill that civilian if we are not charging
	/// </summary>
	protected override void OnCollisionEnter(Collision col)
	{
		base.OnCollisionEnter (col);
		if(!chargeCollider.activeSelf && col.gameObject.CompareTag("Civilian")){
			col.gameObject.GetComponent<Civilian>().TakeDamage(null, 100);
		}
	}

	/// <summary>
	/// Run callback to change speed or anims
	/// </summary>
	private void OnRun()
	{
		animatorController.speed = originalSpeed * runAnimSpeedRatio;
	}
}
