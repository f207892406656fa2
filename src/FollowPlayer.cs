/*
 * Eases the camera toward the player each frame by speed * deltaTime * distance, so it slows as it
 * closes in, and keeps the camera at z -10.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform camera;
    public Transform player;
    public float speed;

    void Update()
    {
        Vector2 cameraPosition = Vector2.MoveTowards(camera.position, player.position, speed * Time.deltaTime * Vector2.Distance(camera.position, player.position));
        camera.position = new Vector3(cameraPosition.x, cameraPosition.y, -10);
    }
}
