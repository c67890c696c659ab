/*
 * Moves a top-down character along one axis at a time from the Controls keys on every physics
 * step. The whole velocity is replaced each time, so the body never keeps moving after the keys
 * change. The sprite is mirrored for left and right movement.
 */
using UnityEngine;

public class MovementsVueDeDessus : MonoBehaviour
{
    private Rigidbody2D rb;
    private float xSpeed = 2;
    private float ySpeed = 2;
    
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
        // Horizontal keys take priority over vertical ones, so diagonal input moves only sideways,
        // and when left and right are both held, right wins.
        if (Input.GetKey(Controls.right) || Input.GetKey(Controls.left))
        {
            animator.SetBool("isWalking", true);
            HorizontalMove(Input.GetKey(Controls.right));
        }

        else if (Input.GetKey(Controls.up) || Input.GetKey(Controls.down))
        {
            animator.SetBool("isWalking", true);
            VerticalMove(Input.GetKey(Controls.up));
        }
        else
        {
            // With no key held, the body stops at once.
            rb.velocity = new Vector3(0, 0, 0);
            animator.SetBool("isWalking", false);
        }

    }

    private void VerticalMove(bool isUp)
    {
        if (isUp)
        {
            rb.velocity = new Vector3(0, ySpeed, 0);
        }
        else
        {
            rb.velocity = new Vector3(0, -ySpeed, 0);
        }
    }

    private void HorizontalMove(bool isRight)
    {
        if (isRight)
        {
            rb.velocity = new Vector3(xSpeed, 0, 0);
        }
        else
        {
            rb.velocity = new Vector3(-xSpeed, 0, 0);
        }

        // Vertical moves never touch flipX, so the last horizontal facing is kept.
        spriteRenderer.flipX = !isRight;

    }
}
