using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Zombie jumper controller that dictates its behaviour
/// </summary>
public class ZombieJumper : Zombie 
{
	BoxCollider boxCollider;

	//Timer to jump after time is up
	private float timeTillJump;
	private	float currentTimeTillJump;

	const float maxJumpingDistance = 16.0f; //Arbritary distance to jump;

	/// <summary>
	/// Add jump and land events to assist movement controls of jump
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		boxCollider = GetComponent<BoxCollider>();

		timeTillJump = Random.Range(5f, 10f);
		this.animsHelper.OnAnimationJump += OnJump; //Callback anim event to jump
		this.animsHelper.OnAnimationJumpLanded += OnJumpLanded;
        this.animsHelper.OnAnimationJumpFinished += OnJumpFinished;
        this.animsHelper.OnAnimationRun += OnRun;
	}
		
	protected override void Update ()
	{
		base.Update();
		//Update timers
		currentTimeTillJump += Time.deltaTime;
		// The jump is triggered by the animator; the force is applied later in OnJump from the
		// animation event.
		if (currentTimeTillJump >= timeTillJump && this.isAttacking == false) {
			//Jump!
			currentTimeTillJump = 0.0f;
			animatorController.SetTrigger("jump");
		}

		if (naveMeshAgent.enabled == false){
			// While airborne or knocked back the jump timer stays at zero, so no new jump can
			// queue until the agent is back on.
			currentTimeTillJump = 0.0f;
		}
        else{
            // While the agent drives movement, stray rigidbody velocity is cleared every frame.
            myRigidBody.velocity = Vector3.zero;
        }
	}

	/// <summary>
	/// After animation is completed, add force to give the illusion that the zombie has jumped over the wall
	/// </summary>
	private void OnJump()
    {
        Vector3 directionToJump = Vector3.zero;

        if (this.targetTransform != null)
        {
            NavMeshHit tempNavMeshHit = new NavMeshHit();
            // The agent is sampled before it is disabled, because SamplePathPosition needs an
            // active agent; the hit point up to 16 units along the path becomes the jump target.
            naveMeshAgent.SamplePathPosition(1 << NavMesh.GetAreaFromName("Walkable"), maxJumpingDistance, out tempNavMeshHit);
            naveMeshAgent.enabled = false;

            directionToJump = tempNavMeshHit.position - transform.position;
        }
        else
        {
            directionToJump = this.wanderPos - transform.position;
            naveMeshAgent.enabled = false;
        }
        directionToJump.Normalize();

        RaycastHit hitInfo;
		if (Physics.Raycast(transform.position, directionToJump, out hitInfo, maxJumpingDistance)){
			// If terrain blocks the jump line within jump range, the zombie jumps straight ahead
			// instead.
			if (hitInfo.transform.CompareTag("Terrain")){
				directionToJump = transform.forward;
			}
		}

		animatorController.speed =1.0f;
        myRigidBody.velocity = Vector3.zero;

		myRigidBody.isKinematic = false;
        // The impulse equals maxJumpingDistance times a unit direction, so every jump has a force
        // of 16.
        myRigidBody.AddForce((maxJumpingDistance) * directionToJump, ForceMode.Impulse);
	}

	/// <summary>
	/// Land on ground
	/// </summary>
	private void OnJumpLanded()
	{
        myRigidBody.velocity = Vector3.zero;
        naveMeshAgent.speed = baseSpeed;
    }

	/// <summary>
	/// Disable rigidbody from moving zombie on ground
	/// </summary>
	private void OnJumpFinished()
	{
        // The agent is turned back on before the body goes kinematic, undoing OnJump's changes in
        // reverse.
        naveMeshAgent.enabled = true;

		myRigidBody.velocity = Vector3.zero;
        currentTimeTillJump = 0.0f;

        myRigidBody.isKinematic = true;
	}

    /// <summary>
    /// Increase the speed, within limits
    /// </summary>
    private void OnRun()
    {
        // Running gives three times the base nav speed.
        naveMeshAgent.speed = baseSpeed * 3; 
        animatorController.speed = originalSpeed * runAnimSpeedRatio;
    }
}
