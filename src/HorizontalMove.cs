/*
 * Walking. While not crouching and with horizontal input past a 0.1 dead zone, it eases the body's
 * x velocity toward a target based on the input, capped at 5 either way. Every step it also
 * updates the walking-sound flag and the animator's speed.
 */
using UnityEngine;

public class HorizontalMove : Move
{
    private float movementSpeed = 0.7f;
    private const float speedMultiplier = 300f;
    private const float movementSmoothing = 0.05f;

    private Vector2 maxVelX = new Vector2(-5f, 5f);
    private Vector2 maxVelY = new Vector2(-7.5f, 7.5f);
    private Vector2 velocity = Vector2.zero;

    public override void SetUp()
    {

    }

    public override void Execute()
    {
        walkingSound.isWalking = !IsCrouching && (rb.velocity.x > .1f || rb.velocity.x < -.1f) && IsOnGround;

        if (!IsCrouching)
        {
            if (Input.GetAxis("Horizontal") > .1f || Input.GetAxis("Horizontal") < -.1f)
            {
                // Target x is (current + 2 * step) / 3. Full input, a 0.02 s step and 0.7 * 300
                // give a step of 4.2, so from rest the target is 8.4 / 3 = 2.8, before SmoothDamp
                // and the clamp.
                float movingVelocity = Input.GetAxis("Horizontal") * Time.deltaTime * movementSpeed * speedMultiplier;
                spriteRenderer.flipX = movingVelocity < 0;

                Vector2 targetVelocity = (rb.velocity + Vector2.right * movingVelocity * 2) / 3.0f;      

                Vector2 newVelocity = Vector2.SmoothDamp(rb.velocity, targetVelocity, ref velocity, movementSmoothing);

                newVelocity.x = Mathf.Clamp(newVelocity.x, maxVelX.x, maxVelX.y);
                // Vertical velocity is left to gravity and jumping.
                newVelocity.y = rb.velocity.y;

                rb.velocity = newVelocity;
            }
        }

        animator.SetFloat("speed", rb.velocity.x);
    }

}
