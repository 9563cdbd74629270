/*
 * Drives a fox that follows the player with a NavMeshAgent every unpaused frame, running a
 * three-state machine of Moving, Waiting and Attacking. Each state handler decides on transitions
 * from the distance to the player and from whether FeedingSystem reports full hunger. The feed
 * button is shown whenever the player is within WaitingDistance. While attacking at close range,
 * it damages PlayerHP no more than once per AttackCooldown seconds. FeedingSystem, MenuPlay and
 * PlayerHP are looked up in Start, so they must exist in the scene.
 */
using UnityEngine;
using UnityEngine.AI;

public class FoxAI : MonoBehaviour
{
    private NavMeshAgent agent;
    public Transform Player;

    public float WaitingDistance = 3f;
    public float AttackingDistance = 1f;

    /// <summary>
    /// The distance at which Moving halts: AttackingDistance when hungry, otherwise
    /// WaitingDistance, recomputed every frame.
    /// </summary>
    private float StoppingDistance;

    [SerializeField]
    private Animator animator;

    public GameObject FeedButton;

    private FeedingSystem feedingSystem;

    private enum FoxState { Moving, Waiting, Attacking }
    /// <summary>
    /// Starts as Moving, the enum's first value.
    /// </summary>
    private FoxState currentState;

    private PlayerHP playerHP;

    public float AttackCooldown = 1.5f;
    /// <summary>
    /// Starts at 0, so the first attack can land once Time.time reaches AttackCooldown.
    /// </summary>
    private float LastAttackTime;

    private MenuPlay menuPlay;

    void Start()
    {
        agent = this.GetComponent<NavMeshAgent>();

        agent.isStopped = false;

        StoppingDistance = WaitingDistance;

        feedingSystem = FindAnyObjectByType<FeedingSystem>();

        playerHP = Player.GetComponent<PlayerHP>();

        menuPlay = FindAnyObjectByType<MenuPlay>();
    }

    void Update()
    {
        if (menuPlay.IsPaused)
        {
            return;
        }

        // The destination is refreshed every frame even while halted; isStopped alone controls
        // whether the agent moves.
        agent.SetDestination(Player.position);

        if (feedingSystem.IsHungry())
        {
            StoppingDistance = AttackingDistance;
        }
        else
        {
            StoppingDistance = WaitingDistance;
        }

        float distanceToPlayer = Vector3.Distance(transform.position, Player.position);

        // Button visibility uses WaitingDistance regardless of hunger, so feeding is offered at up
        // to 3 units by default.
        if (distanceToPlayer <= WaitingDistance)
        {
            FeedButton.SetActive(true);
        }
        else
        {
            FeedButton.SetActive(false);
        }

        switch (currentState)
        {
            case FoxState.Moving:
                MovingState(distanceToPlayer);
                break;
            case FoxState.Waiting:
                WaitingState(distanceToPlayer);
                break;
            case FoxState.Attacking:
                AttackingState(distanceToPlayer);
                break;
        }
    }

    /// <summary>
    /// Halts on reaching StoppingDistance and enters Attacking or Waiting by hunger; otherwise
    /// keeps the agent running with both animation flags off.
    /// </summary>
    private void MovingState(float distanceToPlayer)
    {
        if (distanceToPlayer <= StoppingDistance)
        {
            agent.isStopped = true;

            if (feedingSystem.IsHungry())
            {
                currentState = FoxState.Attacking;
                animator.SetBool("Is sit", false);
                animator.SetBool("Is attacking", true);
            }
            else
            {
                currentState = FoxState.Waiting;
                animator.SetBool("Is sit", true);
                animator.SetBool("Is attacking", false);
            }
        }
        else
        {
            agent.isStopped = false;
            animator.SetBool("Is sit", false);
            animator.SetBool("Is attacking", false);
        }
    }

    private void WaitingState(float distanceToPlayer)
    {
        if (distanceToPlayer > WaitingDistance)
        {
            // The agent is not resumed here; the next frame's MovingState does that.
            currentState = FoxState.Moving;
            animator.SetBool("Is sit", false);
        }
        else if (feedingSystem.IsHungry())
        {
            currentState = FoxState.Attacking;
            animator.SetBool("Is sit", false);
        }
    }

    private void AttackingState(float distanceToPlayer)
    {
        if (!feedingSystem.IsHungry())
        {
            if (distanceToPlayer <= WaitingDistance)
            {
                currentState = FoxState.Waiting;
                animator.SetBool("Is sit", true);
                animator.SetBool("Is attacking", false);
            }
            else
            {
                currentState = FoxState.Moving;
            }
        }
        else
        {
            // With the defaults, a hungry fox and a player 2 units away returns to Moving, where
            // StoppingDistance of 1 restarts the agent until it is within 1 unit.
            if (distanceToPlayer > AttackingDistance)
            {
                currentState = FoxState.Moving;
            }
            else
            {
                agent.isStopped = true;

                // After an attack at 10.0 seconds, the next can come at 11.5 seconds or later.
                if (Time.time - LastAttackTime >= AttackCooldown)
                {
                    Attack();
                    LastAttackTime = Time.time;
                }
            }
        }
    }

    private void Attack()
    {
        animator.SetBool("Is attacking", true);
        playerHP.TakeDamage();
    }
}
