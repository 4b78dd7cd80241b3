/*
 * A self-contained enemy controller run from Update while gm is neither paused nor over; on game
 * over it only stops the unit moving. AI_State rerolls ActionState between Alert and Attack on
 * timed intervals, and sets Down once HP reaches zero. AI_Check refreshes the lost-target flag and
 * the alert, attack and hit range flags. Update then runs the chosen behaviour. Alert keeps its
 * distance and toggles defence through SetDefence. Attack closes in and calls AttackTarget once in
 * range; out of range with a lost target, it walks to JumpPoint_Center instead. SetNextAttack
 * picks the next move and resizes AttackDistance and the attack delay after every strike and in
 * Hit.
 */
using UnityEngine;

public class AI_Backup : MonoBehaviour
{
    public bool isPaused;
    public bool isStopped;

    /// <summary>
    /// StateTimer counts frames up to State, the length of the current mode choice. Both start at
    /// zero, so the first frame rerolls the mode.
    /// </summary>
    private int StateTimer;
    private int State;

    private UnitAction unitAction;
    private Animator anim;
    private GameMaster gm;

    public bool isEnemy;
    public GameObject AiTarget;
    /// <summary>
    /// Start sets AttackDistance to 100 and HitDistance to 15. SetNextAttack later sets
    /// AttackDistance to 30 or 20.
    /// </summary>
    [HideInInspector]
    public int AttackDistance;
    /// <summary>
    /// AI_Check recomputes the in* flags every frame from the straight-line distance to AiTarget.
    /// </summary>
    public bool inAttackDistance;
    [HideInInspector]
    public int HitDistance;
    public bool inHitDistance;
    public int AlertDistance;
    public bool inAlertDistance;

    /// <summary>
    /// The last end AI_Point touched while alerting. It is used straight away to measure how far
    /// the player is from that point.
    /// </summary>
    private Transform LastJumpPoint;

    public int ActionState;

    private enum Actions
    {
        Alert,
        Defence,
        Attack,
        Ranged,
        Down,
    }

    /// <summary>
    /// LostTargetTimer counts frames in which the player is more than 35 units higher. After 30
    /// such frames isLostTarget is set and stays set until the height gap closes. MoveToTarget also
    /// reads the timer and allows jumps only once it is above 10.
    /// </summary>
    public int LostTargetTimer;
    public bool isLostTarget;
    public int ActionDelayTimer;


    
    /// <summary>
    /// 1 plays Attack_1 and any other value plays Hit. It starts at 0, so the first strike is a Hit
    /// unless SetNextAttack has already run.
    /// </summary>
    public int NextAttackID;

    /// <summary>
    /// SetDefence rolls once every Defence + 1 frames (50 after Start). Attack is the delay before
    /// AttackTarget strikes, and AI_State also uses Attack + 30 as the length of Attack mode.
    /// </summary>
    public int DefenceTimer;
    public int Defence;
    public int AttackTimer;
    public int Attack;




    public Transform JumpPoint_Center;

    
    // Use this for initialization
    void Start()
    {
        // Finds objects by name, so GameMaster, JumpPoint_Center and Player must exist. The values
        // set below replace inspector values for those fields.
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        unitAction = GetComponent<UnitAction>();
        anim = GetComponent<Animator>();
        JumpPoint_Center = GameObject.Find("JumpPoint_Center").transform;



        Defence = 50;
        Attack = 20;
        AlertDistance = 500;
        AttackDistance = 100;
        HitDistance = 15;

        ActionState = (int)Actions.Attack;

        AiTarget = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {

        // AI_State and AI_Check run before the branch so that ActionState and the range flags
        // match this frame's positions.
        if (!gm.isPaused & !gm.isGameOver)
        {

            AI_State();
            AI_Check();


            if (ActionState == (int)Actions.Alert)
            {


                if (!isLostTarget)
                {
                    Alert();
                    FaceToTarget();
                }
                else
                {
                    FaceToTarget();
                    MoveToTarget(JumpPoint_Center, 5);
                }

            }
            else if (ActionState == (int)Actions.Attack)
            {
                if (!inAttackDistance)
                {


                    if (!isLostTarget)
                    {
                        MoveToTarget(AiTarget.transform, AttackDistance - 5);
                        FaceToTarget();
                    }
                    else
                    {
                        FaceToTarget();
                        MoveToTarget(JumpPoint_Center, 5);

                    }

                }
                else
                {
                    // In range the unit keeps closing to AttackDistance - 5 while AttackTarget
                    // counts down. With AttackDistance 30, MoveToTarget stops it inside 25 units.
                    MoveToTarget(AiTarget.transform, AttackDistance - 5);
                    FaceToTarget();
                    AttackTarget();

                }
            }
            else if (ActionState == (int)Actions.Down)
            {

            }
        }
        else if (gm.isGameOver)
        {
            unitAction.StopMoving();
        }

    }

    public void Pause()
    {

    }

    public void Resume()
    {

    }

    public void GameOver()
    {

    }

    private void FindTarget()
    {

    }

    /// <summary>
    /// Range(0, 10) below 2 gives a 20% chance of Alert for 35 to 74 frames, with a fresh
    /// AlertDistance of 75 to 149. Otherwise Attack mode runs for Attack + 30 frames. HP at or
    /// below zero overrides this on every frame.
    /// </summary>
    private void AI_State()
    {
        if (unitAction.currentHP <= 0)
        {
            ActionState = (int)Actions.Down;
        }
        else if (StateTimer < State)
        {
            StateTimer++;
        }
        else
        {
            int Rate = UnityEngine.Random.Range(0, 10);
            if (Rate < 2)
            {
                ActionState = (int)Actions.Alert;
                State = UnityEngine.Random.Range(35, 75);
                AlertDistance = UnityEngine.Random.Range(75, 150);
            }
            else
            {
                ActionState = (int)Actions.Attack;
                State = Attack + 30;
            }

            StateTimer = 0;
        }
    }

    private void MoveToTargetsHeight(Transform target)
    {
        if ((target.transform.position.y - transform.position.x) > 50)
        {
            unitAction.JumpUp();
        }
    }

    /// <summary>
    /// isLostTarget is only cleared when the gap drops to 35 or less, and that also resets the
    /// timer to zero.
    /// </summary>
    void AI_Check()
    {
        if ((AiTarget.transform.position.y - transform.position.y) > 35)
        {
            if (!isLostTarget)
            {
                if (LostTargetTimer < 30)
                {
                    LostTargetTimer += 1;
                }
                else
                {
                    isLostTarget = true;
                    print("Lost Target");
                }
            }

        }
        else
        {
            LostTargetTimer = 0;
            isLostTarget = false;
        }


        // A lost target always counts as inside alert distance, whatever the range.
        if (!isLostTarget & Vector3.Distance(AiTarget.transform.position, transform.position) > AlertDistance)
        {
            inAlertDistance = false;
        }
        else
        {
            inAlertDistance = true;
        }


        if (Vector3.Distance(AiTarget.transform.position, transform.position) > AttackDistance)
        {
            inAttackDistance = false;
        }
        else
        {
            inAttackDistance = true;
        }

        if (Vector3.Distance(AiTarget.transform.position, transform.position) > HitDistance)
        {
            inHitDistance = false;
        }
        else
        {
            inHitDistance = true;
        }
    }

    /// <summary>
    /// Steers only while grounded and not frozen. At or beyond targetDistance it walks toward the
    /// target's x. While the target is 10 to 80 units higher and LostTargetTimer is above 10, it
    /// zeroes the body's velocity and jumps up.
    /// </summary>
    void MoveToTarget(Transform target, int targetDistance)
    {
        if (unitAction.OnGround & !unitAction.isFreeze)
        {
            if (Vector3.Distance(target.transform.position, transform.position) >= targetDistance)
            {
                if (target.transform.position.x > transform.position.x)
                {
                    unitAction.MoveRight();
                }
                else
                {
                    unitAction.MoveLeft();
                }

                if ((target.transform.position.y - transform.position.y > 10) & (LostTargetTimer > 10) & ((target.transform.position.y - transform.position.y) < 80))
                {


                    rigidbody2D.velocity = new Vector2(0, 0);
                    unitAction.JumpUp();
                }
            }
            else
            {
                unitAction.StopMoving();
            }
        }
    }

    /// <summary>
    /// Giving the UI child the same sign as the body cancels out the parent's flip, because child
    /// and parent scales multiply. This keeps the UI the right way round.
    /// </summary>
    void FaceToTarget()
    {

        if ((AiTarget.transform.position.x - transform.position.x) > 0)
        {

            transform.localScale = new Vector3(1, 1, 1);
            transform.Find("UI").localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.Find("UI").localScale = new Vector3(-1, 1, 1);
        }

        if (!unitAction.FlipLock)
        {
        }

    }

    /// <summary>
    /// Within AlertDistance the unit walks away from the player. Random.Range(0, 99) above 95 (3 of
    /// 99 values) swaps the step for a jump: toward the player's side when closer than 50, away
    /// from it when farther.
    /// </summary>
    void Alert()
    {
        if (unitAction.OnGround & !unitAction.isFreeze)
        {

            SetDefence();


            if (Vector3.Distance(AiTarget.transform.position, transform.position) < AlertDistance)
            {
                if (AiTarget.transform.position.x > transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) < AlertDistance)
                {

                    if (Vector3.Distance(AiTarget.transform.position, transform.position) < 50)
                    {
                        if (UnityEngine.Random.Range(0, 99) > 95)
                        {
                            unitAction.JumpRight();
                        }
                        else
                        {
                            unitAction.MoveLeft();
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 99) > 95)
                        {
                            unitAction.JumpLeft();
                        }
                        else
                        {
                            unitAction.MoveLeft();
                        }
                    }

                }
                else if (AiTarget.transform.position.x < transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) < AlertDistance)
                {
                    if (Vector3.Distance(AiTarget.transform.position, transform.position) < 50)
                    {
                        if (UnityEngine.Random.Range(0, 99) > 95)
                        {
                            unitAction.JumpLeft();
                        }
                        else
                        {
                            unitAction.MoveRight();
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 99) > 95)
                        {
                            unitAction.JumpRight();
                        }
                        else
                        {
                            unitAction.MoveRight();
                        }
                    }

                }
            }
            else
            {
                // Outside AlertDistance the unit approaches only a higher player beyond
                // AlertDistance + 10. In the 10-unit band between, or with a lower player within
                // 100, it stops instead of switching between retreat and approach.
                if (AiTarget.transform.position.x < transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) > AlertDistance + 10 & AiTarget.transform.position.y > transform.position.y)
                {
                    unitAction.MoveLeft();
                }
                else if (AiTarget.transform.position.x > transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) > AlertDistance + 10 & AiTarget.transform.position.y > transform.position.y)
                {
                    unitAction.MoveRight();
                }
                else if (AiTarget.transform.position.y < transform.position.y & Vector3.Distance(AiTarget.transform.position, transform.position) < 100)
                {
                    unitAction.StopMoving();
                }
                else if (AiTarget.transform.position.y < transform.position.y & Vector3.Distance(AiTarget.transform.position, transform.position) > 100)
                {
                    if (AiTarget.transform.position.x < transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) > AlertDistance + 10)
                    {
                        unitAction.MoveLeft();
                    }
                    else if (AiTarget.transform.position.x > transform.position.x & Vector3.Distance(AiTarget.transform.position, transform.position) > AlertDistance + 10)
                    {
                        unitAction.MoveRight();
                    }
                }
                else
                {
                    unitAction.StopMoving();
                }


            }
        }
    }

    /// <summary>
    /// Range(1, 3) gives 1 or 2 with equal chance. Choice 1 sets a 30-unit range and a delay of 0
    /// to 19 frames; choice 2 sets 20 units and 0 to 29 frames.
    /// </summary>
    void SetNextAttack()
    {
        int CurrentAttack = UnityEngine.Random.Range(1, 3);
        if (CurrentAttack == 1)
        {
            NextAttackID = 1;
            AttackDistance = 30;
            Attack = UnityEngine.Random.Range(0, 20);
        }
        else
        {
            NextAttackID = 2;
            AttackDistance = 20;
            Attack = UnityEngine.Random.Range(0, 30);
        }
    }

    /// <summary>
    /// Counts up to Attack, then strikes and rerolls the next move at once. Frozen frames neither
    /// count nor strike.
    /// </summary>
    void AttackTarget()
    {
        if (!unitAction.isFreeze)
        {
            int RandomNumber = UnityEngine.Random.Range(0, 2);

            if (AttackTimer < Attack)
            {
                AttackTimer++;
            }
            else
            {
                if (NextAttackID == 1)
                {
                    unitAction.Attack_1();
                }
                else
                {
                    unitAction.Hit();
                }
                SetNextAttack();

                AttackTimer = 0;
            }

            FaceToTarget();
        }
    }

    /// <summary>
    /// Example with Defence 50: the timer takes 50 calls to reach the limit, and the 51st call
    /// rolls. Values 51 to 99 of 0 to 99 (49%) raise the guard, and the rest lower it.
    /// </summary>
    public void SetDefence()
    {


        if (DefenceTimer < Defence)
        {
            DefenceTimer++;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                unitAction.Defence();
            }
            else
            {
                unitAction.CancelDefence();
            }
            DefenceTimer = 0;
        }

        FaceToTarget();





    }

    /// <summary>
    /// Rerolling also resets AttackDistance and the delay. AttackTimer keeps its current count.
    /// </summary>
    public void Hit()
    {
        unitAction.StopMoving();
        SetNextAttack();
    }

    /// <summary>
    /// Has no cooldown: every entry into an AI_Point can jump. In Attack the unit jumps up whenever
    /// the player is at least 15 units higher.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "AI_Point")
        {
            switch (ActionState)
            {
                case (int)Actions.Attack:
                    if (AiTarget.transform.position.y - transform.position.y >= 15)
                    {
                        unitAction.JumpUp();
                    }
                    break;

                case (int)Actions.Alert:
                    if (isLostTarget || !inAlertDistance)
                    {
                        if (AiTarget.transform.position.y - transform.position.y >= 15)
                        {
                            unitAction.JumpUp();
                        }
                    }
                    else if (col.gameObject.GetComponent<AI_Point>().isEnd & inAlertDistance)
                    {
                        LastJumpPoint = col.gameObject.transform;

                        if (Vector3.Distance(AiTarget.transform.position, LastJumpPoint.position) < 40)
                        {
                            AlertDistance = 130;
                        }
                        else
                        {
                            AlertDistance = 50;
                        }

                        if (col.gameObject.GetComponent<AI_Point>().JumpDirection == (int)JumpDirection.Left)
                        {
                            unitAction.JumpLeft();
                        }
                        else if (col.gameObject.GetComponent<AI_Point>().JumpDirection == (int)JumpDirection.Center)
                        {
                            unitAction.JumpUp();
                        }
                        else if (col.gameObject.GetComponent<AI_Point>().JumpDirection == (int)JumpDirection.Right)
                        {
                            unitAction.JumpRight();
                        }
                    }
                    break;
            }
        }







    }

}
