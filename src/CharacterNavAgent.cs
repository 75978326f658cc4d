/*
 * Moves a NavMesh character toward the scene object named NavTarget. It can switch to chasing or
 * attacking another agent and takes damage until it dies. Update sets the agent's destination to
 * targetTransform each frame, and DefeatedEnemy returns it to the bunker target when the chased
 * object is gone. Animation events from an AnimationEventsHelper child switch the attack collider
 * on and off and set the animator speed. CivilianDetectionCollider starts chases through
 * EnterChase. OnSpawned resets the state and speed of a reused instance, and TakeDamage and Dead
 * move it into the death state.
 */
using UnityEngine;
using UnityEngine.AI;

public class CharacterNavAgent : MonoBehaviour {
    protected NavMeshAgent naveMeshAgent;
    public CharacterNavAgent attackingCharacter;
    protected GameObject bunkerTarget;
    [SerializeField]
    protected Transform targetTransform;
    protected Rigidbody myRigidBody;
    public bool hasReachedBunker;
    protected bool isAttacking;
    protected bool isChasing;
    protected float currentAttackDelay;
    [SerializeField]
    protected int hp = 1;
    protected int hpTotal = 1;
    [SerializeField]
    protected int hitDamage = 1;
    protected float attackDelay = 1.0f;
    [SerializeField]
    protected Animator animatorController;
    [SerializeField]
    public GameObject attackDistanceCollider;
    [SerializeField]
    protected GameObject attackCollider;
    protected AnimationEventsHelper animsHelper;
    public float speedVariance;
    public float currentAnimSpeed;
    public float baseSpeed = 1.0f;
    protected float originalSpeed;
    public float walkAnimSpeedRatio = 2.0f;
    public float runAnimSpeedRatio = 0.5f;
    [SerializeField]
    private AgentInfoDisplay infoDisplay;
    private SpawnController spawnController;
    protected Vector3 wanderPos;

    public bool IsAlive {
        get { return hp > 0; }
    }
    public bool IsAttacking {
        get { return isAttacking; }
    }
    public virtual bool IsChasing {
        get { return isChasing; }
    }
    public int HP {
        get { return hp; }
        set { hp = value; }
    }
    public int HitDamage {
        get { return hitDamage; }
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so hpTotal holds the serialized starting hp before
    /// anything lowers it. GameObject.Find must find an object named NavTarget, or the next line
    /// throws.
    /// </summary>
    void Awake() {
        hpTotal = hp;

        naveMeshAgent = GetComponent<NavMeshAgent>();
        bunkerTarget = GameObject.Find("NavTarget");
        targetTransform = bunkerTarget.transform;
    }

	protected virtual void Start () {
        myRigidBody = GetComponent<Rigidbody>();
        animsHelper = GetComponentInChildren<AnimationEventsHelper>();
        animsHelper.OnAnimationBeginAttack += OnAnimationEventBeginAttack;
        animsHelper.OnAnimationEndAttack += OnAnimationEventEndAttack;
        animsHelper.OnAnimationDiedComplete += OnAnimationDieComplete;
        animsHelper.OnAnimationAttack += OnAttack;
        animsHelper.OnAnimationWalk += OnWalk;
    }

    /// <summary>
    /// Restores full health each time the object is enabled again, so a reused instance starts at
    /// hpTotal.
    /// </summary>
    protected virtual void OnEnable() {
        hp = hpTotal;
    }
	
	/// <summary>
	/// Dead agents skip all of this. The destination is set again every frame so that a target that
	/// moves is followed.
	/// </summary>
	protected virtual void Update () {
        if (hp <= 0) {
            return;
        }

        currentAnimSpeed = animatorController.speed;
        if (naveMeshAgent.isActiveAndEnabled && targetTransform != null) {
            naveMeshAgent.SetDestination(targetTransform.position);
        }

        //Check to see if targetTransform is null or inactive
        if (isAttacking || isChasing) {
            // DefeatedEnemy clears isAttacking and points targetTransform back at the bunker, so
            // the range check below is skipped for the rest of this frame.
            if (targetTransform == null || !targetTransform.gameObject.activeSelf) {
                DefeatedEnemy();
            }

            //Race condition where chared target just dies, but other zombies are still chasing
            if (isAttacking) {
                // A squared distance of 4 means 2 units, and no square root is needed. For
                // example, a target 3 units away gives 9 > 4, so the agent goes back to chasing
                // it.
                if ((targetTransform.position - transform.position).sqrMagnitude > 4.0f) {
                    EnterChase(targetTransform.gameObject);
                }
            }
        }

        if (infoDisplay != null) {
            // The display shows only while the fire state is not WIDE and the game is not over.
            infoDisplay.gameObject.SetActive(Gameplay.Instance.CurrentFireState != Gameplay.State.WIDE && !Gameplay.Instance.IsGameOver);
        }
    }

    protected bool HasReachedBunkerDestination() {
        return hasReachedBunker;
    }

    /// <summary>
    /// If this agent was locked in an attack on a living agent, that agent is sent back toward the
    /// bunker first. Damage is then applied with no attacker, so no one else is told of the kill.
    /// </summary>
    public virtual void HasCollidedWithBullet(int damage) {
        if (!IsAlive) {
            return;
        }

        //Note sure about this logic, but I dont want the target still attacking
        if (isAttacking && targetTransform != null && targetTransform.gameObject.activeSelf) {
            CharacterNavAgent checkAttacker = targetTransform.gameObject.GetComponent<CharacterNavAgent>();
            if (checkAttacker != null) {
                targetTransform.gameObject.GetComponent<CharacterNavAgent>().DefeatedEnemy();
            }
        }

        TakeDamage(null, damage);
    }

    /// <summary>
    /// A target is ignored when the current nav destination is nearer. For example, with the
    /// destination 5 units away and the target 8 units away, it returns without changing state.
    /// </summary>
    public virtual void EnterChase(GameObject target) {
        float previousDist = Vector3.Distance(transform.position, target.transform.position);
        float destDist = Vector3.Distance(transform.position, naveMeshAgent.destination);

        //Check to see if we want to ignore chasing, if destDist < previousDist, we're closer to destDist than previousDist
        if (destDist < previousDist) {
            return;
        }

        animatorController.SetBool("attacking", false);
        naveMeshAgent.enabled = true;
        isChasing = true;
        attackDistanceCollider.SetActive(true);
        targetTransform = target.transform;
    }

    /// <summary>
    /// GetType is an exact type check, so only a plain Civilian marks its hits as NONE and every
    /// other agent marks them as NORMAL.
    /// </summary>
    private void OnAnimationEventBeginAttack() {
        if(this.GetType() == typeof(Civilian))
        {
            AttackCollider ac = attackCollider.GetComponent<AttackCollider>();
            ac.type = ZombiePoolManager.ZombieType.NONE;
            
            attackCollider.SetActive(true);
        }
        else
        {
            AttackCollider ac = attackCollider.GetComponent<AttackCollider>();
            ac.type = ZombiePoolManager.ZombieType.NORMAL;

            attackCollider.SetActive(true);
        }
        
    }

    private void OnAnimationEventEndAttack() {
        attackCollider.SetActive(false);
    }

    /// <summary>
    /// Turning off the nav agent stops movement during the attack. Hiding the distance collider
    /// stops new chase triggers while attacking.
    /// </summary>
    public void EnterAttack() {
        animatorController.SetBool("attacking", true);
        isAttacking = true;
        attackDistanceCollider.SetActive(false);
        naveMeshAgent.enabled = false;
    }

    /// <summary>
    /// Restores the bunker as the goal and resets the walk speeds through OnWalk.
    /// </summary>
    public virtual void DefeatedEnemy() {
        naveMeshAgent.enabled = true;
        targetTransform = bunkerTarget.transform; //destinationSet
        naveMeshAgent.SetDestination(targetTransform.position);
        isAttacking = false;
        isChasing = false;
        animatorController.SetBool("attacking", false);
        OnWalk();
    }

    /// <summary>
    /// Each call lowers the spawned-object count. Zombie-tagged objects finish their death at once
    /// instead of waiting for the die animation event.
    /// </summary>
    public virtual void Dead(bool isAuto = false) {
        ZombieData.Instance.CurrentSpawnedGameObjects--;
        isAttacking = false;
        isChasing = false;
        if (attackDistanceCollider != null) {
            attackDistanceCollider.SetActive(false);
        }
        if (attackCollider != null) {
            attackCollider.SetActive(false);
        }
        naveMeshAgent.enabled = false;
        targetTransform = null;
        animatorController.SetBool("attacking", false);
        animatorController.SetTrigger("die");

        //Check if the object is a Zombie
        if (CompareTag("Zombie"))
        {
            OnAnimationDieComplete();
        }
    }

    protected virtual void OnAnimationDieComplete() {

    }

    //Whether man bites man or bullet kills man, takes damage on the character and triggers death state
    public void TakeDamage(CharacterNavAgent attacker, int damage) {
        if (hp <= 0) {
            return;
        }
        if (infoDisplay != null) {
            infoDisplay.UpdateHP();
        }

        hp -= damage;
        if (hp <= 0) {
            hp = 0;
            Dead();
            if (attacker != null) {
                attacker.DefeatedEnemy();
            }
        }
    }

    protected virtual void OnCollisionEnter(Collision col) {

    }

    /// <summary>
    /// The walk speed is baseSpeed plus or minus speedVariance; baseSpeed 1 with variance 0.2 gives
    /// a value from 0.8 to 1.2. originalSpeed keeps that result for OnWalk.
    /// </summary>
    protected virtual void OnSpawned() {
        hasReachedBunker = false;
        isChasing = false;
        isAttacking = false;
        targetTransform = bunkerTarget.transform;

        //Set variance on walk speed
        if (speedVariance != 0.0f) {
            naveMeshAgent.speed = baseSpeed + Random.Range(-speedVariance, speedVariance);
        }
        else {
            naveMeshAgent.speed = baseSpeed;
        }
        originalSpeed = naveMeshAgent.speed;
        naveMeshAgent.enabled = true;
    }

    /// <summary>
    /// Animation speed follows the rolled walk speed: 1.2 × walkAnimSpeedRatio 2 = 2.4.
    /// </summary>
    protected virtual void OnWalk() {
        animatorController.speed = originalSpeed * walkAnimSpeedRatio;
        naveMeshAgent.speed = originalSpeed;
    }

    protected virtual void OnAttack() {
        animatorController.speed = 1.0f;
    }

    /// <summary>
    /// For example, 1 hp out of 3 returns 0.333.
    /// </summary>
    public float GetHealthPercentage() {
        return (float)hp / hpTotal;
    }

    /// <summary>
    /// The SpawnController lookup is cached after the first call.
    /// </summary>
    protected virtual void HeadToRandomPosition() {
        
        if(spawnController == null)
        {
            spawnController = FindObjectOfType<SpawnController>();
        }
        SetTarget(spawnController.GetRandomPrepopPosition());
    }

    /// <summary>
    /// Update sets the destination back to targetTransform on its next run whenever targetTransform
    /// is not null.
    /// </summary>
    public void SetTarget(Transform dest) {
        wanderPos = dest.position;
        naveMeshAgent.SetDestination(wanderPos);
    }
}
