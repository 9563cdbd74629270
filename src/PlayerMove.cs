/*
 * Moves the player with a CharacterController from the raw movement axes, relative to the
 * direction the player faces, and turns the player around the vertical axis with mouse X. It also
 * switches walk and walk-back animations and a footstep sound. All of this is skipped while
 * MenuPlay is paused.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float speed = 1f;
    public float Gravity = 10f;
    public float rotationSpeed = 2f;

    private CharacterController controller;

    [SerializeField]
    private Animator animator;
    public AudioSource audioSource;

    private MenuPlay menuPlay;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        menuPlay = FindAnyObjectByType<MenuPlay>();
    }

    void Update()
    {
        if (menuPlay.IsPaused)
        {
            return;
        }

        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal movement from being faster: input (1, 0, 1) becomes about
        // (0.707, 0, 0.707).
        Vector3 moveDirection = new Vector3(horizontal, 0, vertical).normalized;
        // Converts the local input into world space using the player's current rotation.
        Vector3 moveVelocity = transform.TransformDirection(moveDirection * speed);

        // While grounded, no downward push is applied. In the air, Gravity is added as a downward
        // component to the move, which is scaled by the frame's time.
        if (controller.isGrounded)
        {
            moveVelocity.y = 0;
        }
        else
        {
            moveVelocity.y -= Gravity;
        }

        controller.Move(moveVelocity * Time.deltaTime);

        float mouseX = Input.GetAxisRaw("Mouse X");

        if (mouseX != 0)
        {
            // The raw mouse delta is used without deltaTime, so turn speed depends on mouse
            // movement per frame.
            transform.Rotate(0, mouseX * rotationSpeed, 0);
        }

        if (horizontal == 0 && vertical == 0)
        {
            animator.SetBool("Is walk", false);
            animator.SetBool("Is walk back", false);
            audioSource.Stop();
        }
        else
        {
            // Starting the sound only when it is silent keeps the clip from restarting every frame
            // while moving.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }

            // Any backward input, diagonals included, selects the walk-back animation.
            if (vertical < 0)
            {
                animator.SetBool("Is walk", false);
                animator.SetBool("Is walk back", true);
            }
            else
            {
                animator.SetBool("Is walk back", false);
                animator.SetBool("Is walk", true);
            }
        }
    }
}
