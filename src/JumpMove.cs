/*
 * Jump with a 0.5 s cooldown. Execute only fires the animator's jump trigger; the upward force of
 * 400 is added when Jump is called through PlayerController.Jump.
 */
using UnityEngine;

public class JumpMove : Move
{
    private const float jumpForce = 400f;
    private float jumpCooldown = 0.5f; // Cooldown/Delay to prevent spamming jumps
    private float jumpTimer;

    public override void SetUp()
    {

    }

    public override void Execute()
    {
        jumpTimer += Time.deltaTime;
        if (Input.GetAxis("Jump") > .1f && !IsCrouching && IsOnGround && jumpTimer > jumpCooldown)
        {
            jumpTimer = 0;
            animator.SetTrigger("jump");
        }
    }

    public void Jump()
    {
        rb.AddForce(Vector2.up * jumpForce);
    }
}
