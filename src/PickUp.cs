/*
 * Base for collectable objects. Awake makes the required box collider a trigger and Start finds
 * the player. Any 2D collider entering the trigger runs PickIt, then destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class PickUp : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;
    protected PlayerController playerController;

    public abstract void PickIt();

    void Awake()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        boxCollider2D.isTrigger = true;
    }

    void Start()
    {
        playerController = Object.FindObjectOfType<PlayerController>();
        if (playerController == null)
        {
            Debug.LogError("PlayerController was not found.");
        }
    }

    public void OnTriggerEnter2D()
    {
        PickIt();
        Destroy(gameObject);
    }
}
