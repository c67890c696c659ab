/*
 * Moves a side-view platformer character from the Controls keys on every physics step. Horizontal
 * velocity is set directly, while vertical velocity is kept so that gravity still acts. A jump is
 * allowed only while the GroundCheck object reports ground, and the animator booleans follow the
 * same walking and airborne states.
 */
using UnityEngine;

public class Movements : MonoBehaviour
{
    private Rigidbody2D rb;
    private float xSpeed = 2;
    private float ySpeed = 5;
    
    public GameObject groundCheck;
    private Animator animator;
    
    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>(); 
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        Move();
    }

    public void Move() {
        if (Input.GetKey(Controls.right))
        {
            // Reusing rb.velocity.y keeps the current rising or falling speed while walking.
            rb.velocity = new Vector3(xSpeed, rb.velocity.y, 0);
            animator.SetBool("isWalking", true);
            spriteRenderer.flipX = false;
        }
        else if (Input.GetKey(Controls.left))
        {
            rb.velocity = new Vector3(-xSpeed, rb.velocity.y, 0);
            animator.SetBool("isWalking", true);
            spriteRenderer.flipX = true;

        }
        else
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            animator.SetBool("isWalking", false);
        }
        // Only y is overwritten with ySpeed, so holding up sets it again on each step until the
        // trigger leaves the platform.
        if ((Input.GetKey(Controls.up) && groundCheck.GetComponent<GroundCheck>().isGrounded))
        {
            rb.velocity = new Vector3(rb.velocity.x, ySpeed, 0);
        }

        if (!groundCheck.GetComponent<GroundCheck>().isGrounded)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isJumping", true);
            // A vertical velocity of exactly zero counts as moving up, as at the top of a jump.
            if (rb.velocity.y >= 0)
            {
                animator.SetBool("isMovingUp", true);
            }
            else
            {
                animator.SetBool("isMovingUp", false);
            }
        }
        else
        {
            animator.SetBool("isJumping", false);
        }
    }
}
