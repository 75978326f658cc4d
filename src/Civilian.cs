/*
 * Extends the nav agent with boat arrival, rescue at the bunker, spacing from other civilians, and
 * screams and death effects. Each Update runs the base logic first. A civilian that has reached
 * the bunker while alive is counted as saved, pays cash and goes back to the pool. While on the
 * boat it slides toward a beach point by moving its transform directly. Otherwise, if its nav
 * agent is on, it is pushed away from nearby civilians. A bullet death hides the mesh, spawns
 * particles and counts the kill after a delay, and Dead plays a scream and fades the heat
 * material.
 */
using UnityEngine;

public class Civilian : CharacterNavAgent {

    /// <summary>
    /// The beach point given by MoveToBeach.
    /// </summary>
    private Vector3 targetDestination;
    /// <summary>
    /// The private flag drives the boat movement in Update. IsOnBoat is the public copy, and both
    /// are set together at death and at landing.
    /// </summary>
    private bool isOnBoat = false;
    /// <summary>
    /// Set while seated on a boat and cleared on landing or death; the boat waits on it,
    /// and OnSpawned keeps navigation off while it is set.
    /// </summary>
    public bool IsOnBoat = false;

    public SkinnedMeshRenderer meshRend;

    public AudioSource screamAudioSource;
    public AudioClip[] screamClips;
    /// <summary>
    /// The index is static, so deaths across all civilians cycle through the clips in turn.
    /// </summary>
    private static int currScreamIdx = 0;

    private HeatDropMaterial heatDrop;


    /// <summary>
    /// A civilian on the boat also reports itself as chasing.
    /// </summary>
    public override bool IsChasing {
        get { return base.IsChasing || isOnBoat; }
    }
    protected override void Start() {
        base.Start();
        heatDrop = GetComponent<HeatDropMaterial>();
    }

    /// <summary>
    /// Resets the same state as Dead but plays no death animation, and returns the object to the
    /// pool at once.
    /// </summary>
    private void CiviSavedCleanUp()
    {
        ZombieData.Instance.currentCivilianGameObjects--;
        isAttacking = false;
        isChasing = false;
        if (attackDistanceCollider != null)
        {
            attackDistanceCollider.SetActive(false);
        }
        if (attackCollider != null)
        {
            attackCollider.SetActive(false);
        }
        naveMeshAgent.enabled = false;
        targetTransform = null;
        animatorController.SetBool("attacking", false);

        CivilianPoolManager.Instance.Recycle(gameObject);
    }
    protected override void Update() {
        base.Update();

        //Check for reach goal
        if(hp > 0)
        {
            // hasReachedBunker is a public field set from outside. A save counts only while the
            // civilian is alive and the game is running.
            if(HasReachedBunkerDestination() && !Gameplay.Instance.IsGameOver)
            {
                ZombieData.Instance.CivisSaved++;

                //Add cash when a civilian is saved
                Gameplay.Instance.ZombieCash += ZombieData.Instance.CivilianSavedCash;

                CiviSavedCleanUp();
                Gameplay.Instance.StartCoroutine("CheckForGameOver");
                return;
            }
        }

        //Handling what state the civies are in
        if (isOnBoat) {
            // facingVec is normalized, then x and z are zeroed, leaving only the vertical part.
            // For example, an offset of (0,-3,4) has magnitude 5, becomes (0,-0.6,0.8) and then
            // (0,-0.6,0).
            Vector3 facingVec = targetDestination - transform.position;
            float magnitudeToDest = facingVec.magnitude;
            facingVec /= magnitudeToDest;

            facingVec.x = facingVec.z = 0.0f;

            //Guessing this to make him run away cooly
            if (magnitudeToDest < 1.5f) {
                naveMeshAgent.enabled = true;
                isOnBoat = false;
                IsOnBoat = false;
                myRigidBody.useGravity = false;
                myRigidBody.velocity = Vector3.zero;
                return;
            }

            // With that example, the civilian moves forward at 3.5 units per second and downward
            // at 0.6 × 5 × 0.5 = 1.5 units per second. The vertical pull weakens as it nears the
            // point.
            Vector3 moveDist = (transform.forward * 3.5f + facingVec * magnitudeToDest * 0.5f);
            transform.position += moveDist * Time.deltaTime;
        }
        else {
            //need to clamp this until they're on the ground
            myRigidBody.velocity = Vector3.zero;

            //OverlapBox collsion for civilians.
            // jank but effective
            if (naveMeshAgent.enabled)
            {
                // The box has half-extents of 10 on x and z and zero height. It tests only the
                // Civilian layer and skips trigger colliders.
                Collider[] hitColliders = Physics.OverlapBox(transform.position, new Vector3(10,0,10), Quaternion.identity, 1 << LayerMask.NameToLayer("Civilian"), QueryTriggerInteraction.Ignore);
                Vector3 forceAccumulator = Vector3.zero;
                Vector3 positionAccumulator = Vector3.zero;

                for (int i = 0; i < hitColliders.Length; i++)
                {
                    if (hitColliders[i].gameObject == this.gameObject)
                    {
                        //ignore ourselves
                        continue; 
                    }

                    // other is the collider. transform.position is the civilian position
                    Vector3 otherPos = hitColliders[i].transform.position; 
                    Vector3 vector = transform.position - otherPos;
                    vector.y = 0; 
                    // this is basically a way to cap how hard the civilians ram each other, meant to be gentle but effective
                    float dist = vector.magnitude;
                    if (dist == 0)
                    {
                        continue;
                    }
                    vector = vector / dist;

                    // vector is already a unit vector, so each neighbour adds a push of size
                    // 1/dist: 2 at 0.5 units and 0.25 at 4 units.
                    forceAccumulator += vector / dist;

                    positionAccumulator += hitColliders[i].transform.position;
                }

                // The result is taken to include this civilian's own collider, so the neighbour
                // positions are averaged over Length - 1.
                if (hitColliders.Length > 1)
                {
                    positionAccumulator /= hitColliders.Length-1;

                    // A unit pull toward the neighbours' average position is added to the
                    // push-away sum. The agent is then moved by that total scaled by the frame
                    // time.
                    Vector3 ownVector = positionAccumulator - transform.position;
                    ownVector.y = 0;  
                    
                    ownVector.Normalize();
                    Vector3 force = (forceAccumulator + ownVector) * Time.deltaTime;
                    naveMeshAgent.Move(force);
                }
            }
        }
    }

    /// <summary>
    /// Recycling waits until a playing scream has finished, or 0.75 seconds if none is playing.
    /// </summary>
    protected override void OnAnimationDieComplete() {
        base.OnAnimationDieComplete();
        if (screamAudioSource.isPlaying) {
            Invoke("RecycleObj", screamAudioSource.clip.length);
        }
        else {
            Invoke("RecycleObj", 0.75f);
        }
    }

    void RecycleObj() {
        CivilianPoolManager.Instance.Recycle(gameObject);
    }

    public void EnableNavMesh(bool value) {
        naveMeshAgent.enabled = value;
    }

    /// <summary>
    /// The civilian is reparented under the pool manager, the animator is reset, and the boat
    /// movement in Update starts on the next frame.
    /// </summary>
    public void MoveToBeach(Vector3 targetDestination) {
        isOnBoat = true;
        animatorController.SetTrigger("reset");
        transform.parent = CivilianPoolManager.Instance.transform;
        this.targetDestination = targetDestination;

    }

    public void BeginBoatSequenceAnimation() {
        animatorController.SetTrigger("agonize");
    }

    /// <summary>
    /// Bullets are ignored on the boat. Alive is compared before and after the hit, so the kill
    /// count, hidden mesh and particles happen only on the hit that kills.
    /// </summary>
    public override void HasCollidedWithBullet(int damage) {
        if (isOnBoat) {
            return;
        }

        bool lastIsAlive = IsAlive;
        base.HasCollidedWithBullet(damage);
        if (!IsAlive && IsAlive != lastIsAlive)
        {
            Invoke("IncreaseCivisKilledByBullet", .75f);

            meshRend.enabled = false;
            ParticleFactory.CreateParticles(transform.position + new Vector3(0.0f, 0.5f, 0.0f), Quaternion.identity, ParticlePoolManager.ParticleType.C_DEATH_FX);
        }
    }

    void IncreaseCivisKilledByBullet()
    {
        ZombieData.Instance.CurrentAmountOfCivisKilled++;
        Gameplay.Instance.StartCoroutine("CheckForGameOver");
        Gameplay.Instance.AlertOfCiviKilled();
    }

    /// <summary>
    /// The heat fade is undone on reuse, and navigation stays off if the civilian spawns seated on
    /// a boat.
    /// </summary>
    protected override void OnSpawned() {
        base.OnSpawned();
        if(heatDrop)
            heatDrop.Reset();
        meshRend.enabled = true;
        if (IsOnBoat) {
            naveMeshAgent.enabled = false;
        }
    }

    /// <summary>
    /// This lowers the civilian count on top of the spawn count lowered in base.Dead. The scream
    /// plays only if the mesh is still visible, and the clip index wraps at the array length.
    /// </summary>
    public override void Dead(bool isAuto = false) {
        base.Dead();
        isOnBoat = IsOnBoat = false;
        ZombieData.Instance.currentCivilianGameObjects--;

        heatDrop.FadeOut();

        if (meshRend.enabled) {
            screamAudioSource.clip = screamClips[currScreamIdx];
            screamAudioSource.Play();
            currScreamIdx++;
            if (currScreamIdx >= screamClips.Length) {
                currScreamIdx = 0;
            }
        }
        Gameplay.Instance.StartCoroutine("CheckForGameOver");
    }

    public override void EnterChase(GameObject target) {
        base.EnterChase(target);
    }
}
