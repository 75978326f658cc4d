using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to describe zombies
/// </summary>
public class Zombie : CharacterNavAgent 
{
	[SerializeField]
	private SkinnedMeshRenderer skinMeshRenderer; //Custom hit feedback using change of material
	[SerializeField]
	private Material blackMaterial;
	[SerializeField]
	private Material redMaterial;
	[SerializeField]
	private AudioClip soundDeath;
	public ZombiePoolManager.ZombieType zombieType; //public enum of zombie type

    private float wanderTimer = 0; //Timer that keeps track of how long a zombie wanders with a target
	private bool hasReachedBunkerProximity = false;

    private int nearestNeighborCount = 0; //Amount of neighbors that a zombie is surrounded by
	private List<GameObject> neighbors = new List<GameObject>(); //Current zombie neihbors

	public int NearestNeighborCount
	{
		get{ return nearestNeighborCount; }
		set{ nearestNeighborCount = value; }
	}

	public List<GameObject> Neighbors
	{
		get{ return neighbors; }
	}

	/// <summary>
	/// On spawn, reset variables that need to be reset
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();
        nearestNeighborCount = 0;
        neighbors.Clear();
	}

	/// <summary>
	/// Check for survival mode bunker behaviour, AI behaviour (if the zombie has to wander)
	/// </summary>
	protected override void Update ()
	{
        base.Update();

        // Bunker, wander and timer checks run only while the zombie is neither attacking nor
        // chasing.
        if (isAttacking == false && IsChasing == false)
        {
			//If current target in survival mode
			if (hp > 0 && HasReachedBunkerDestination () && !Gameplay.Instance.IsGameOver && Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
            {
                // The count is raised before CheckForGameOver starts so that coroutine sees this
                // zombie; recycling then takes it out of play in the same frame.
                ZombieData.Instance.CurrentZombieCountToReachBunker++;
				Debug.Log ("Zombie Reached Bunker! " + ZombieData.Instance.CurrentZombieCountToReachBunker );
                Gameplay.Instance.StartCoroutine("CheckForGameOver");
				ZombiePoolManager.Instance.Recycle(gameObject);
            }
			//No target, wander
            else if (wanderTimer <= 0 || Vector3.Distance(transform.position, wanderPos) < 5)
			{
				HeadToRandomPosition();
			}
			else //Decrease the timer
			{
				this.wanderTimer -= Time.deltaTime;
			}
        }
	}

	/// <summary>
	/// When the zombie finished playing it's die animation, do some FX and recycle
	/// </summary>
	protected override void OnAnimationDieComplete ()
	{
		base.OnAnimationDieComplete();

		// The particles are raised half a unit so they appear at body height rather than at the
		// feet.
		ParticleFactory.CreateParticles(transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity, ParticlePoolManager.ParticleType.Z_DEATH_FX);
		animatorController.SetBool("attacking", false);
		// Recycling comes last so the FX and animator reset act on the zombie before it returns to
		// the pool.
		ZombiePoolManager.Instance.Recycle(this.gameObject);
	}

	/// <summary>
	/// Disable the nav mesh, for when the zombie is hit and needs to react to a force
	/// </summary>
	public void DisableNavMesh()
	{
		// The agent is turned off before the body goes non-kinematic so the agent does not fight
		// the physics force.
		naveMeshAgent.enabled = false;

		if (this.myRigidBody != null)
		{
			this.myRigidBody.isKinematic = false;
		}		
	}

	/// <summary>
	/// Enable the nav mesh, after being hit and the force has been dissipated
	/// </summary>
	public void EnableNavMesh()
	{
		naveMeshAgent.enabled = true;

		if (this.myRigidBody != null)
		{
			// Velocity is cleared before going kinematic so leftover knockback does not carry over
			// when the agent takes control again.
			this.myRigidBody.velocity = Vector3.zero;
			this.myRigidBody.isKinematic = true;
		}
	}

	/// <summary>
	/// Random wander to start off the level, in survival mode it will become attack/defend
	/// </summary>
	protected override void OnSpawned ()
	{
		// The nav mesh is enabled before base spawning logic because a pooled zombie may have been
		// recycled while knocked back with the agent off.
		EnableNavMesh();
		base.OnSpawned ();

		if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL){
			targetTransform = null;
			HeadToRandomPosition();
		}

		//Reset material to black
		skinMeshRenderer.material = blackMaterial;
	}

	public void DisplayWarningSignal()
	{
		//Zombie has reached the bunker's proximity, display warning signal
		skinMeshRenderer.material = redMaterial;
		hasReachedBunkerProximity = true;
		// Each zombie adds to the proximity count here and takes it away once in Dead, guarded by
		// hasReachedBunkerProximity.
		ZombieData.Instance.ZombiesWithInBunkerProximity++;
	}

	public override void HasCollidedWithBullet (int damage)
	{
		base.HasCollidedWithBullet (damage);
	}

	/// <summary>
	/// When the zombie dies, play sounds and set its variables back to normal
	/// </summary>
	/// <param name="isAuto">True = zombie died from natual reasons, i.e. game is over</param>
	public override void Dead (bool isAuto = false)
	{
		// Base death always runs with false, whatever isAuto is.
		base.Dead (false);

		//Don't play death 
		if (!isAuto && Gameplay.Instance.IsGameOver == true){
			// A manual death after game over skips counters, cash, sound and pool notification.
			return;
		}

		if (!isAuto){
			ZDHitUIPanel.instance.HitTargetOfType(zombieType);
		}

		ZombieData.Instance.CurrentZombies--;

		//Play sound
		if (soundDeath && !isAuto)
		{
			//Play death sound at a random pitch
			AudioSource src = LSPool.instance.SpawnAudio(soundDeath, Camera.main.transform.position, null, Random.Range(0.7f, 1f), 1f);
			src.volume = 0.2f;
			src.spatialBlend = 0.1f;
		}

		// Stop determing if there are zombies getting into bunker proximity
		if (hasReachedBunkerProximity) {
			ZombieData.Instance.ZombiesWithInBunkerProximity--;

			//Disable warning message if no zombie are here
			if (ZombieData.Instance.ZombiesWithInBunkerProximity == 0) {
				Gameplay.Instance.EnableZombieWarning (false);
			}
		}
		// The flag is reset so a pooled zombie does not lower the proximity count again after it
		// respawns.
		hasReachedBunkerProximity = false;

		//Gameplay-play events (not auto excuted) - increase stats and cash
		if (!isAuto){
			ZombieData.Instance.ZombiesKilled++;
			// Cash comes from the type table and the upgrade multiplier; for example a tank gives
			// 25 before the multiplier.
			Gameplay.Instance.ZombieCash += ZombieData.Instance.GetCashValue (this.zombieType);
		}

        ZombiePoolManager.Instance.ZombieDied (gameObject);
	}


	private void OnWalking ()
	{

	}

	protected override void OnCollisionEnter(Collision other){
		if(LayerMask.LayerToName(other.gameObject.layer).Equals("Bullet"))
		{
			HitByBullet();
		}
	}

	private void HitByBullet()
	{
		// Only NORMAL zombies die at once from a bullet contact; other types rely on
		// HasCollidedWithBullet damage.
		if (zombieType == ZombiePoolManager.ZombieType.NORMAL)
		{
			Dead(false);
		}
	}

	/// <summary>
	/// Reached bunker, reset zombie to wander again
	/// </summary>
	public override void DefeatedEnemy ()
	{
		base.DefeatedEnemy ();

        if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
        {
            targetTransform = null;
            HeadToRandomPosition(); //Indifferent to animation state
        }
	}

	/// <summary>
	/// Head to a random position
	/// </summary>
	protected override void HeadToRandomPosition ()
	{
		base.HeadToRandomPosition ();

		// Each wander leg lasts a random 2 to 15 seconds before a new point is chosen.
		wanderTimer = Random.Range(2.0f, 15f);
	}	
}
