/*
 * Drives an enemy unit one physics step at a time. State turns AI_State, the unit's height level
 * compared with the player's and its distance from the player into an ActionState. FixedUpdate
 * then runs the matching StandBy, Attack, Search or Ranged routine, but only while the unit is
 * neither frozen nor down and gm does not report game over. Each routine keeps its own tick
 * counters and rerolled random limits in private fields, so a behaviour moves forward one step per
 * call and resumes where it left off. Movement, facing, defence, jumps and attacks all go through
 * the sibling UnitAction. Search and the AI_Point trigger handler move the unit between height
 * levels, while Hurt, Down and the collision handler react to outside events.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI : MonoBehaviour
{
    public bool isPaused;
    public bool isStopped;

    //StandBy
    private int Timer_StandBy_1;
    private int Timer_StandBy_2;
    private int Timer_StandBy_3;

    //Attack
    private int Timer_Attack_1;
    /// <summary>
    /// Attack compares Timer_Attack_1 with Random_Attack_1 for the wait before an action and
    /// Timer_Attack_2 with Random_Attack_2 for the recovery after it. Timer_Search_1 counts walk
    /// steps before Search turns, and Timer_Jump_1 blocks AI_Point jumps while it is above zero.
    /// </summary>
    private int Timer_Attack_2;
    private int Timer_Search_1;
    private int Timer_Jump_1;
    private int Timer_Ranged_1;
    private int Timer_Ranged_2;

    /// <summary>
    /// Each Random_ limit is the count that the Timer_ with the same suffix runs up to.
    /// Random_Attack_3 is the exception: it picks the close-range step direction, 0 for right and 1
    /// for left. All of them start at zero, so the first StandBy call rerolls straight away and the
    /// first Attack call acts straight away.
    /// </summary>
    private int Random_StandBy_1;
    private int Random_StandBy_2;
    private int Random_StandBy_3;
    private int Random_Attack_1;
    private int Random_Attack_2;
    private int Random_Attack_3;
    private int Random_Attack_4;
    private int Random_Ranged_1;
    private int Random_Ranged_2;
    /// <summary>
    /// Patrol direction inside the standby area: true walks right and false walks left. It flips at
    /// each patrol reroll.
    /// </summary>
    private bool Bool_StandBy_1;
    private bool Bool_StandBy_2;
    private bool Bool_Attack_1;
    private bool Bool_Search_1;

    private UnitAction unitAction;
    private Animator anim;
    private GameMaster gm;
    private GameObject target;
    private AI_Master am;
    /// <summary>
    /// Taken in Start before the unit moves, so the spawn point becomes the centre of the standby
    /// patrol.
    /// </summary>
    private Vector3 Position_StandBy;
    private bool catchJumpPoint;

    public float distance_player;
    public float distance_standby;
    /// <summary>
    /// Range within which a Ranged unit on the player's level shoots instead of searching. Start
    /// sets it to 200.
    /// </summary>
    public float distance_Ranged;

    public bool TargetFaceUnit;
    /// <summary>
    /// Radius within which a Guard unit on the player's level switches to Attack. Start sets it to
    /// 100.
    /// </summary>
    public int GuardDistance;

    /// <summary>
    /// 0 starts the unit in Guard, uses Attack_1 and allows Defence. Any other value starts in
    /// Ranged, uses Attack_2, and only ever cancels defence in this class.
    /// </summary>
    public int UnitState;

    /// <summary>
    /// Stored as an int, so every comparison casts an Actions value.
    /// </summary>
    public int ActionState;

    private enum Actions
    {
        StandBy,
        Attack,
        Search,
        Ranged,
        Down,

    }

    /// <summary>
    /// Start sets this from UnitState, and no method in this class changes it afterwards.
    /// </summary>
    public int AI_State;

    private enum AI_States
    {
        Guard,
        Attack,
        Ranged,
    }

    //-----
    public int Rate_Defence;
    /// <summary>
    /// Rate_Attack, Rate_Hit, Rate_Defence and Rate_Jump weight the action roll in Attack.
    /// Rate_Defence is also the percent chance used in Hurt. Rate_Action is subtracted from
    /// Attack's wait and recovery ranges.
    /// </summary>
    public int Rate_Attack;
    public int Rate_Jump;
    public int Rate_Hit;
    public int Rate_Action;

    public Transform JumpPoint_Center;




    /// <summary>
    /// Finds its collaborators by object name, so objects named GameMaster, JumpPoint_Center and
    /// Player must exist when this runs.
    /// </summary>
    void Start()
    {
        am = GameObject.Find("GameMaster").GetComponent<AI_Master>();
        gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        unitAction = GetComponent<UnitAction>();
        anim = GetComponent<Animator>();
        JumpPoint_Center = GameObject.Find("JumpPoint_Center").transform;
        target = GameObject.Find("Player");

        Position_StandBy = transform.position;
        if (UnitState == 0)
        {
            AI_State = (int)AI_States.Guard;
        }
        else
        {
            AI_State = (int)AI_States.Ranged;
        }
        unitAction.ActionDelayTimer += 20;

        // These assignments replace any inspector values set for the rate and distance fields.
        Rate_Defence = 10;
        Rate_Attack = 100;
        Rate_Hit = 50;
        Rate_Jump = 100;
        Rate_Action = 100;
        GuardDistance = 100;
        distance_Ranged = 200;


    }

    /// <summary>
    /// State runs even while the unit is frozen or down, or the game is over, so distances and the
    /// jump cooldown keep updating; only the action routines are held back.
    /// </summary>
    void FixedUpdate()
    {
        State();
        if (!unitAction.isFreeze & !unitAction.isDown & !gm.isGameOver)
        {
            switch (ActionState)
            {
                case (int)Actions.StandBy:
                    StandBy();
                    break;

                case (int)Actions.Attack:
                    Attack();
                    break;

                case (int)Actions.Search:
                    Search();
                    break;
                case (int)Actions.Ranged:
                    Ranged();
                    break;

            }
        }
    }

    /// <summary>
    /// The ActionState choice is remade at every step, so an action lasts only as long as its
    /// condition holds.
    /// </summary>
    void State()
    {

        distance_player = Vector3.Distance(target.transform.position, transform.position);
        distance_standby = Vector3.Distance(Position_StandBy, transform.position);
        if (Timer_Jump_1 > 0)
        {
            Timer_Jump_1--;
        }

        switch (AI_State)
        {
            case (int)AI_States.Guard:

                // Example: with GuardDistance 100, a player on the same unitHeight at distance 80
                // triggers Attack. At 120, or on another level, the unit stands by.
                if (target.GetComponent<UnitAction>().unitHeight == unitAction.unitHeight & distance_player < GuardDistance)
                {
                    ActionState = (int)Actions.Attack;
                }
                else
                {
                    ActionState = (int)Actions.StandBy;
                }
                break;
            case (int)AI_States.Attack:
                // The unit keeps attacking while the player is within 120, or while it is still in
                // StandBy. It switches to Search once the player changes level, or once the player
                // is 120 or more away outside StandBy.
                if ((ActionState != (int)Actions.StandBy && distance_player >= 120) || target.GetComponent<UnitAction>().unitHeight != unitAction.unitHeight)
                {
                    ActionState = (int)Actions.Search;
                }
                else
                {
                    ActionState = (int)Actions.Attack;

                }
                break;

            case (int)AI_States.Ranged:
                // Example: with distance_Ranged 200, a player on the same level at 150 makes the
                // unit shoot. At 250 it searches, and on the same level that means walking toward
                // the player.
                if (target.GetComponent<UnitAction>().unitHeight == unitAction.unitHeight & distance_player < distance_Ranged)
                {
                    ActionState = (int)Actions.Ranged;
                }
                else
                {
                    ActionState = (int)Actions.Search;
                }
                break;

        }


    }

    /// <summary>
    /// Facing is stored in the sign of localScale.x, +1 for right and -1 for left, and other
    /// methods read that sign to decide which way to walk. A player at exactly the same x makes the
    /// unit face left.
    /// </summary>
    void FaceToTarget()
    {
        if (target.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void MoveToTarget()
    {
        if (target.transform.position.x > transform.position.x)
        {
            unitAction.MoveRight();
        }
        else
        {
            unitAction.MoveLeft();
        }
    }

    /// <summary>
    /// Each call runs two separate cycles: a defence toggle every 50 to 299 steps, and the
    /// walk-and-pause patrol. After both, the unit turns to face the player.
    /// </summary>
    public void StandBy()
    {
        if (Timer_StandBy_1 < Random_StandBy_1)
        {
            Timer_StandBy_1 += 1;
        }
        else
        {
            Timer_StandBy_1 = 0;
            Random_StandBy_1 = UnityEngine.Random.Range(50, 300);

            // Alternates between raising and lowering the guard. Only a unit with UnitState 0 ever
            // raises it.
            if (anim.GetBool("isDefence"))
            {
                unitAction.CancelDefence();
            }
            else
            {
                if (UnitState == 0)
                {
                    unitAction.Defence();
                }
            }

        }

        // Walk phase of Random_StandBy_3 steps, then pause phase of Random_StandBy_2 steps, then
        // both are rerolled and the patrol direction flips. All start at zero, so the first call
        // goes straight to the reroll.
        if (Timer_StandBy_3 < Random_StandBy_3)
        {
            Timer_StandBy_3++;

            // Beyond 50 units from the spawn point, walk steps head back toward the spawn x
            // instead of following the patrol direction.
            if (Vector3.Distance(Position_StandBy, transform.position) > 50)
            {
                if (transform.position.x > Position_StandBy.x)
                {
                    unitAction.MoveLeft();
                }
                else
                {
                    unitAction.MoveRight();
                }
            }
            else if (Bool_StandBy_1)
            {
                unitAction.MoveRight();
            }
            else
            {
                unitAction.MoveLeft();
            }
        }
        else if (Timer_StandBy_2 < Random_StandBy_2)
        {
            Timer_StandBy_2++;
            unitAction.StopMoving();
        }
        else
        {
            Timer_StandBy_2 = 0;
            Random_StandBy_2 = UnityEngine.Random.Range(50, 500);

            Timer_StandBy_3 = 0;
            // Random.Range with ints excludes the upper bound, so the walk lasts 10 to 39 steps
            // and the pause 50 to 499 steps.
            Random_StandBy_3 = UnityEngine.Random.Range(10, 40);

            Bool_StandBy_1 = !Bool_StandBy_1;

        }

        FaceToTarget();


    }

    /// <summary>
    /// Counts the non-end AI_Points on the unit's own unitHeight that lie ahead in its current
    /// facing. If there are none, it reverses, so a searching unit paces between the ends of its
    /// level until the trigger handler makes it jump.
    /// </summary>
    void FaceToAIPoint()
    {
        int AIPointCount = 0;
        GameObject[] AIPoint = GameObject.FindGameObjectsWithTag("AI_Point");
        foreach (GameObject AiPoint in AIPoint)
        {
            if (AiPoint.GetComponent<AI_Point>().unitHeight == unitAction.unitHeight)
            {
                if (transform.localScale.x == 1)
                {
                    if (AiPoint.transform.position.x > transform.position.x & !AiPoint.GetComponent<AI_Point>().isEnd)
                    {
                        AIPointCount++;
                    }
                }
                else
                {
                    if (AiPoint.transform.position.x < transform.position.x & !AiPoint.GetComponent<AI_Point>().isEnd)
                    {
                        AIPointCount++;
                    }
                }

            }
        }
        // Turns only once every point on this level has been counted.
        if (AIPointCount == 0)
        {
            if (transform.localScale.x == 1)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Faces the nearest AI_Point marked isEnd on the unit's own level. On equal distances the
    /// first point found is kept, because it is replaced only by a strictly closer one.
    /// </summary>
    void FaceToAIPoint_End()
    {
        GameObject TargetAIPoint = null;
        GameObject[] AIPoint = GameObject.FindGameObjectsWithTag("AI_Point");
        foreach (GameObject AiPoint in AIPoint)
        {
            if (AiPoint.GetComponent<AI_Point>().unitHeight == unitAction.unitHeight && AiPoint.GetComponent<AI_Point>().isEnd)
            {
                if (TargetAIPoint == null)
                {
                    TargetAIPoint = AiPoint;
                }
                else
                {
                    float TargetAIPoint_Dis;
                    float AiPoint_Dis;

                    TargetAIPoint_Dis = Vector3.Distance(TargetAIPoint.transform.position, transform.position);
                    AiPoint_Dis = Vector3.Distance(AiPoint.transform.position, transform.position);

                    if (TargetAIPoint_Dis > AiPoint_Dis)
                    {
                        TargetAIPoint = AiPoint;
                    }
                }
            }

        }

        // With no end point on this level the unit keeps its facing.
        if (TargetAIPoint == null)
        {
            return;
        }
        if (TargetAIPoint.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Acts only while the unit is on the ground; in the air no branch runs and no move is issued.
    /// Below or above the player, the unit walks in its facing direction for 60 steps and then
    /// turns. It turns toward remaining jump points when below and toward the nearest end point
    /// when above. On the same level it walks straight at the player. Both off-level branches share
    /// Timer_Search_1.
    /// </summary>
    public void Search()
    {
        if ((unitAction.unitHeight < target.GetComponent<UnitAction>().unitHeight) & unitAction.OnGround)
        {
            if (Timer_Search_1 < 60)
            {
                Timer_Search_1++;
                if (transform.localScale.x == 1)
                {
                    unitAction.MoveRight();
                }
                else
                {
                    unitAction.MoveLeft();
                }
            }
            else
            {
                Timer_Search_1 = 0;
                FaceToAIPoint();
            }
        }


        else if ((unitAction.unitHeight == target.GetComponent<UnitAction>().unitHeight) & unitAction.OnGround)
        {
            if (transform.position.x > target.transform.position.x)
            {
                unitAction.MoveLeft();
            }
            else
            {
                unitAction.MoveRight();
            }

            FaceToTarget();
        }


        else if ((unitAction.unitHeight > target.GetComponent<UnitAction>().unitHeight) & unitAction.OnGround)
        {
            if (Timer_Search_1 < 60)
            {
                Timer_Search_1++;
                if (transform.localScale.x == 1)
                {
                    unitAction.MoveRight();
                }
                else
                {
                    unitAction.MoveLeft();
                }
            }
            else
            {
                Timer_Search_1 = 0;
                FaceToAIPoint_End();
            }
        }
    }

    /// <summary>
    /// Works in three phases, chosen by comparing Timer_Attack_1 with Random_Attack_1. First come
    /// waiting steps, then one step that rolls an action, then a recovery counted by
    /// Timer_Attack_2. After the recovery both limits are rerolled.
    /// </summary>
    public void Attack()
    {
        if (Timer_Attack_1 < Random_Attack_1)
        {
            Timer_Attack_1++;
            FaceToTarget();

            // Closer than 35 units, the unit steps in the direction chosen by Random_Attack_3
            // instead of standing still.
            if (distance_player < 35)
            {
                switch (Random_Attack_3)
                {
                    case 0:
                        unitAction.MoveRight();
                        break;
                    case 1:
                        unitAction.MoveLeft();
                        break;
                }
            }
            else
            {
                unitAction.StopMoving();
            }

            FaceToTarget();

        }

        else if (Timer_Attack_1 == Random_Attack_1 & !unitAction.isDown & !unitAction.isFreeze)
        {
            // Moving the timer past the limit is what sends the next call into recovery. If the
            // unit is down or frozen at this moment, no branch matches and the roll waits.
            Timer_Attack_1++;

            FaceToTarget();

            unitAction.StopMoving();

            // Example with Start's weights 100, 50, 10 and 100: RateTotal is 260 and RateVal runs
            // from 0 to 259. 0 to 100 attacks, 101 to 150 hits, 151 to 160 defends, and 161 to 259
            // jumps toward the player's side.
            int RateTotal = Rate_Attack + Rate_Hit + Rate_Defence + Rate_Jump;

            int RateVal = UnityEngine.Random.Range(0, RateTotal);
            if (RateVal <= Rate_Attack)
            {
                unitAction.CancelDefence();
                if (UnitState == 0)
                {
                    unitAction.Attack_1();
                }
                else
                {
                    unitAction.Attack_2();
                }
            }
            else if (RateVal > Rate_Attack & RateVal <= Rate_Attack + Rate_Hit)
            {
                unitAction.CancelDefence();
                unitAction.Hit();
            }
            else if (RateVal > Rate_Attack + Rate_Hit & RateVal <= Rate_Attack + Rate_Hit + Rate_Defence)
            {
                // A unit with UnitState other than 0 that rolls this band does nothing for this
                // cycle.
                if (UnitState == 0)
                {
                    unitAction.Defence();
                }
            }
            else if (RateVal > Rate_Attack + Rate_Hit + Rate_Defence & RateVal <= Rate_Attack + Rate_Hit + Rate_Defence + Rate_Jump)
            {
                //Dodge
                if (target.transform.position.x > transform.position.x)
                {
                    unitAction.JumpRight();
                }
                else
                {
                    unitAction.JumpLeft();
                }
            }

            FaceToTarget();
        }
        else if (Timer_Attack_1 > Random_Attack_1)
        {
            FaceToTarget();

            unitAction.StopMoving();
            if (Timer_Attack_2 < Random_Attack_2)
            {
                Timer_Attack_2++;
            }
            else
            {
                Timer_Attack_1 = 0;
                // With Rate_Action at 100 the wait is 0 to 29 steps and the recovery 0 to 19
                // steps. Random_Attack_3 is 0 or 1.
                Random_Attack_1 = UnityEngine.Random.Range(100 - Rate_Action, 130 - Rate_Action);
                Random_Attack_3 = UnityEngine.Random.Range(0, 2);

                Timer_Attack_2 = 0;
                Random_Attack_2 = UnityEngine.Random.Range(100 - Rate_Action, 120 - Rate_Action);
            }
        }
    }

    /// <summary>
    /// Shooter waits 75 steps standing still, then fires once; the first cycle tries at once
    /// because both values start at zero, and the action delay set at Start refuses that shot.
    /// </summary>
    public void Ranged()
    {
        if (Timer_Ranged_1 < Random_Ranged_1)
        {
            Timer_Ranged_1++;
            unitAction.StopMoving();
            FaceToTarget();
        }
        else if (Timer_Ranged_1 == Random_Ranged_1)
        {
            FaceToTarget();
            // A player more than 23 units higher makes the unit jump instead of fire. The timer is
            // not advanced, so the same check repeats on the next step.
            if (target.transform.position.y - transform.position.y > 23)
            {
                unitAction.JumpUp();
            }
            else
            {
                unitAction.Attack_2();
                Timer_Ranged_1++;
            }

        }
        else
        {
            // Reached on the step after a shot, because the shot pushed the timer one past the
            // limit.
            Timer_Ranged_1 = 0;
            Random_Ranged_1 = 75;
        }




    }

    /// <summary>
    /// Rate_Defence works as a percent chance here: with 10, RateVal values 0 to 9 out of 0 to 99
    /// raise the guard on a UnitState 0 unit.
    /// </summary>
    public void Hurt()
    {
        int RateVal = UnityEngine.Random.Range(0, 100);
        if (RateVal < Rate_Defence && UnitState == 0)
        {
            unitAction.Defence();
        }
    }


    /// <summary>
    /// Sets the Down action, schedules this object's destruction 10 seconds later, then calls
    /// am.Check_GameState and gm.AddKillCount.
    /// </summary>
    public void Down()
    {
        ActionState = (int)Actions.Down;
        Destroy(gameObject, 10);
        am.Check_GameState();
        print("AI_Down!!!");
        gm.AddKillCount();
    }

    /// <summary>
    /// Reacts only to AI_Point triggers while the jump cooldown is zero. In Attack, StandBy and
    /// Ranged it does nothing. In Search, a unit below the player jumps in the point's
    /// JumpDirection and adds 30 steps of cooldown, so overlapping points cannot fire a second jump
    /// at once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {


        if (col.tag == "AI_Point" & Timer_Jump_1 == 0)
        {
            switch (ActionState)
            {
                case (int)Actions.Attack:
                    break;

                case (int)Actions.Search:
                    if (unitAction.unitHeight < target.GetComponent<UnitAction>().unitHeight)
                    {
                        switch (col.gameObject.GetComponent<AI_Point>().JumpDirection)
                        {
                            case (int)JumpDirection.Right:
                                unitAction.JumpRight();
                                break;
                            case (int)JumpDirection.Center:
                                unitAction.JumpUp();
                                break;
                            case (int)JumpDirection.Left:
                                unitAction.JumpLeft();
                                break;
                        }

                        Timer_Jump_1 = Timer_Jump_1 + 30;
                    }
                    else if (unitAction.unitHeight == target.GetComponent<UnitAction>().unitHeight)
                    {
                        // On the player's level only end points react, and the unit jumps against
                        // their marked direction: a point marked Right makes it jump left. The
                        // cooldown is 40 steps.
                        if (col.gameObject.GetComponent<AI_Point>().isEnd)
                        {
                            switch (col.gameObject.GetComponent<AI_Point>().JumpDirection)
                            {
                                case (int)JumpDirection.Right:
                                    unitAction.JumpLeft();
                                    break;
                                case (int)JumpDirection.Center:
                                    unitAction.JumpUp();
                                    break;
                                case (int)JumpDirection.Left:
                                    unitAction.JumpRight();
                                    break;
                            }
                            Timer_Jump_1 = Timer_Jump_1 + 40;
                        }
                    }
                    else if (unitAction.unitHeight > target.GetComponent<UnitAction>().unitHeight)
                    {

                    }

                    break;
            }
        }

    }

    /// <summary>
    /// Collisions between two AI units are switched off for that pair of colliders and stay off
    /// afterwards.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Unit")
        {
            if (col.gameObject.GetComponent<AI>() != null)
            {
                Physics2D.IgnoreCollision(col.collider, gameObject.collider2D, true);
            }
            else if (col.gameObject.name == "Player" & !unitAction.isFreeze)
            {
                // A player touching from roughly the same height gets hit if the unit already
                // faces it; a player on top of it, or under it, makes the unit jump forward to get
                // clear.
                if (Mathf.Abs(transform.position.y - col.transform.position.y) < 10)
                {
                    unitAction.CancelDefence();
                    // Facing is read from localScale.x, and exact comparisons with ±1 hold because
                    // this class only ever assigns those two scales.
                    if (transform.position.x > target.transform.position.x && transform.localScale.x == -1)
                    {
                        unitAction.Hit();
                    }
                    else if (transform.position.x < target.transform.position.x && transform.localScale.x == 1)
                    {
                        unitAction.Hit();
                    }
                }
                else
                {
                    if (transform.localScale.x == 1)
                    {
                        unitAction.JumpRight();
                    }
                    else
                    {
                        unitAction.JumpLeft();
                    }



                }
            }
        }
    }

}
