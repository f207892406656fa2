/*
 * Base for player abilities that PlayerController runs each physics step. Each property access
 * looks up the player and its components again. Each instance keeps its own crouch and duct flags;
 * their setters update the animator and the player object. Ground contact comes from a short
 * downward cast. Subclasses implement SetUp, called before use, and Execute.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Move
{
    private bool isCrouching;
    private bool inVent;

    public abstract void SetUp();

    public abstract void Execute();

    public PlayerController playerController => Object.FindObjectOfType<PlayerController>();
    /// <summary>
    /// Null until PlayerController.Start has run, because the controller caches its body there.
    /// </summary>
    public Rigidbody2D rb => playerController.GetRigidbody2D();

    public BoxCollider2D collider => playerController.GetComponent<BoxCollider2D>();

    protected bool IsOnGround => OnGround();

    /// <summary>
    /// Entering a duct puts the player on the Ventilation layer at 0.9 scale and sorting order 1,
    /// with physics and collider off. Leaving restores the Default layer, full scale, order 3 and
    /// physics.
    /// </summary>
    protected bool InVent
    {
        get { return inVent; }
        set
        {
            if (value)
            {
                playerController.gameObject.layer = LayerMask.NameToLayer("Ventilation");
                playerController.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                spriteRenderer.sortingOrder = 1;
                rb.simulated = false;
                collider.enabled = false;
            }
            else
            {
                playerController.gameObject.layer = LayerMask.NameToLayer("Default");
                playerController.transform.localScale = new Vector3(1, 1, 1);
                spriteRenderer.sortingOrder = 3;
                rb.simulated = true;
                collider.enabled = true;
            }
            inVent = value;
        }
    }

    /// <summary>
    /// Copies every change into the animator's isCrouching bool.
    /// </summary>
    protected bool IsCrouching
    {
        get { return isCrouching; }
        set
        {
            animator.SetBool("isCrouching", value);
            isCrouching = value;
        }
    }

    protected SpriteRenderer spriteRenderer => playerController.GetComponent<SpriteRenderer>();
    protected PlayerSound sound => playerController.GetComponent<PlayerSound>();
    protected WalkingSound walkingSound => playerController.GetComponent<WalkingSound>();
    protected Animator animator => playerController.GetComponent<Animator>();

    public void SetMove(PlayerController playerController)
    {

    }

    /// <summary>
    /// Grounded when the collider, cast 0.05 units down, hits anything on the Terrain layer.
    /// </summary>
    private bool OnGround()
    {
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        LayerMask myLayerMask = LayerMask.GetMask("Terrain");
        contactFilter2D.SetLayerMask(myLayerMask);
        contactFilter2D.useLayerMask = true;

        var results = new List<RaycastHit2D>();
        collider.Cast(Vector2.down, contactFilter2D, results, 0.05f);
        return results.Count > 0;
    }
}
