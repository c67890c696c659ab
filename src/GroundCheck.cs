/*
 * Tracks whether this trigger collider overlaps the Platform layer and exposes the result as
 * isGrounded for movement code.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public bool isGrounded = false;
    void OnTriggerStay2D(Collider2D collision)
    {
        // Stay, rather than Enter, sets the flag again on every step of the overlap.
        if (collision != null && collision.gameObject.layer == LayerMask.NameToLayer("Platform"))
            isGrounded = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Platform"))
            isGrounded = false;
    }
}
