using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public bool isGrounded = false;
    void OnTriggerStay2D(Collider2D collision)
    {
        isGrounded = collision != null && collision.gameObject.layer == LayerMask.NameToLayer("Platform");
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        isGrounded = false;
    }
}
