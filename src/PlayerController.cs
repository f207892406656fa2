/*
 * Runs the player's abilities from the static GameSettings.Moves set. Start caches the body and
 * calls SetUp on each; FixedUpdate calls Execute on each every physics step. AddMove sets a new
 * ability up before adding it, and Jump forwards to the JumpMove in the set, if there is one.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))] //To use a component inside the same game object
[RequireComponent(typeof(Collider2D))]
public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb;
    public float crouchSpeed;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        foreach(Move move in GameSettings.Moves)
        {
            move.SetUp();
        }
    }

    private void FixedUpdate()
    {        
        ExecuteMoves();
    }

    private void ExecuteMoves()
    {
        foreach (Move move in GameSettings.Moves)
        {
            move.Execute();
        }
    }

    public void AddMove(Move move)
    {
        move.SetMove(this);
        move.SetUp();
        GameSettings.Moves.Add(move);
    }

    public Rigidbody2D GetRigidbody2D()
    {
        return rb;
    }

    public void Jump()
    {
        (GameSettings.Moves.FirstOrDefault(m => m.GetType().Equals(typeof(JumpMove))) as JumpMove)?.Jump();
        Debug.Log("HI");
    }
}
