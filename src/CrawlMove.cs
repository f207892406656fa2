/*
 * Adds crouching, crawling and travel through ducts to the player, driven by Execute once per
 * physics step. SetUp must run first: it records the standing collider size and finds the tilemap
 * on the Ventilation layer. Tile names on that map mark ducts, entrances, view openings and the
 * directions a duct piece allows. Outside a duct, Execute scans the 3x3 cells around the player,
 * updates the crouch state from LeftShift and overhead terrain, and switches the player into the
 * duct when crouched beside one. Inside a duct, the player moves only in directions the current
 * tile allows and leaves on reaching a cell without a Ventilation tile.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class CrawlMove : Move
{
    /// <summary>
    /// Collider size used while crouching; the standing size comes back from
    /// startColliderDimensions.
    /// </summary>
    private readonly Vector2 crouchCollider = new Vector2(1.75f, 0.65f);

    private const float DELAY_CROUCH_UPDATE = 2f;

    /// <summary>
    /// Standing collider size captured in SetUp; if SetUp ran while crouched, the crouch size would
    /// be stored here instead.
    /// </summary>
    private Vector2 startColliderDimensions;

    private Tilemap ventilationMap;

    private float crouchUpdateDelay;

    /// <summary>
    /// Seconds spent while standing up is blocked (in the air or under terrain); it returns to zero
    /// only when the player actually stands.
    /// </summary>
    private float standUpDelay;

    /// <summary>
    /// True when a VentilationHorizontalLR tile is within the 3x3 cells around the player and no
    /// Entrance tile is; recomputed each step outside a duct.
    /// </summary>
    private bool nextToVent;

    public override void SetUp()
    {
        startColliderDimensions = collider.size;
        // First throws if no tilemap sits on the Ventilation layer, so each scene using this move
        // needs one.
        ventilationMap = Object.FindObjectsOfType<Tilemap>().First(tm => tm.gameObject.layer == LayerMask.NameToLayer("Ventilation"));

        Debug.Log(ventilationMap);
    }

    public override void Execute()
    {
        // Cell under the player's pivot and the name of its tile; the name is null on an empty
        // cell, which is how leaving the duct is detected below.
        Vector3Int playerCellPosition = ventilationMap.WorldToCell(playerController.transform.position);
        string tilenameInVent = ventilationMap.GetTile<Tile>(playerCellPosition)?.name;

        if (InVent)
        {
            bool renderVentBG = true;

            // check if entrance tile is nearby
            bool ventEntranceIsNearby = false;
            // Counts duct tiles in the 3x3 block, the player's own cell included, and skips view
            // openings. Finding VentilationViewRL stops the scan, which needs both the inner break
            // and the check after the inner loop.
            int tilesNearby = 0;
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    string tilesName = ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x + x, playerCellPosition.y + y, playerCellPosition.z))?.name;
                    if (tilesName != null)
                    {
                        if (!tilesName.Contains("ViewRL") && tilesName.Contains("Ventilation"))
                        {
                            tilesNearby++;
                        }
                        else if (tilesName.Equals("VentilationViewRL"))
                        {
                            ventEntranceIsNearby = true;
                            break;
                        }
                    }
                }
                if (ventEntranceIsNearby)
                {
                    break;
                }
            }

            // Hides the sprite in enclosed runs. A straight horizontal duct gives the player's
            // cell plus left and right, 3 tiles, so the sprite hides. A duct end with 2 tiles, or
            // a view opening nearby, keeps it visible.
            if (tilesNearby > 2 && ventEntranceIsNearby == false)
            {
                renderVentBG = false;
            }

            spriteRenderer.enabled = renderVentBG;

            // The player stays in the duct only while the cell underneath holds a Ventilation
            // tile.
            if (tilenameInVent != null && tilenameInVent.Contains("Ventilation"))
            {
                float v = Input.GetAxis("Vertical");
                float h = Input.GetAxis("Horizontal");

                // The axis with the larger input wins; equal sizes, including no input, give no
                // movement.
                if (Mathf.Abs(v) > Mathf.Abs(h))
                {
                    // Offset that puts x 0.6 units past the cell's origin corner, snapping the
                    // player into the duct column. Example: corner at x 4 and player at 4.9 give 4
                    // - 4.9 + 0.6 = -0.3, so x ends at 4.6.
                    float resetToX = ventilationMap.CellToWorld(playerCellPosition).x - playerController.transform.position.x + 0.6f;

                    // Capital U, D, R and L in the tile name mark the directions the duct piece
                    // lets the player move.
                    if (v > 0 && tilenameInVent.Contains("U"))
                    {
                        playerController.StartCoroutine(MovePosition(Vector3.up * playerController.crouchSpeed * Time.deltaTime + Vector3.right * resetToX));
                    }
                    else if (v < 0 && tilenameInVent.Contains("D"))
                    {
                        playerController.StartCoroutine(MovePosition(Vector3.down * playerController.crouchSpeed * Time.deltaTime + Vector3.right * resetToX));
                    }
                }
                else if (Mathf.Abs(v) < Mathf.Abs(h))
                {
                    // The same snapping on the y axis, for horizontal travel.
                    float resetToY = ventilationMap.CellToWorld(playerCellPosition).y - playerController.transform.position.y + 0.6f;

                    if (h > 0 && tilenameInVent.Contains("R"))
                    {
                        // Moving right is refused when the next cell holds an Entrance tile. An
                        // empty next cell is allowed, and that is how the player crawls out of the
                        // duct.
                        if (ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x + 1, playerCellPosition.y, playerCellPosition.z)) != null)
                        {
                            if (ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x + 1, playerCellPosition.y, playerCellPosition.z)).name.Contains("Entrance") == false)
                            {
                                playerController.StartCoroutine(MovePosition(Vector3.right * playerController.crouchSpeed * Time.deltaTime + Vector3.up * resetToY));
                            }
                        }
                        else
                        {
                            playerController.StartCoroutine(MovePosition(Vector3.right * playerController.crouchSpeed * Time.deltaTime + Vector3.up * resetToY));
                        }
                    }
                    else if (h < 0 && tilenameInVent.Contains("L"))
                    {
                        // Mirror of the right-hand check, for moving left.
                        if (ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x - 1, playerCellPosition.y, playerCellPosition.z)) != null)
                        {
                            if (ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x - 1, playerCellPosition.y, playerCellPosition.z)).name.Contains("Entrance") == false)
                            {
                                playerController.StartCoroutine(MovePosition(Vector3.left * playerController.crouchSpeed * Time.deltaTime + Vector3.up * resetToY));
                            }
                        }
                        else
                        {
                            playerController.StartCoroutine(MovePosition(Vector3.left * playerController.crouchSpeed * Time.deltaTime + Vector3.up * resetToY));
                        }
                    }
                }
            }
            else
            {
                // The InVent setter restores layer, scale, sorting and physics, then the standing
                // collider comes back; the branch below runs in the same step.
                InVent = false;
                collider.size = startColliderDimensions;
            }
        }

        if (!InVent)
        {
            spriteRenderer.enabled = true;

            bool horizontalTileNearby = false;
            bool entranceTileNearby = false;

            // Any Entrance tile in the 3x3 area ends the scan and leaves horizontalTileNearby
            // false. Otherwise a VentilationHorizontalLR tile anywhere nearby counts.
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    string tilesName = ventilationMap.GetTile<Tile>(new Vector3Int(playerCellPosition.x + x, playerCellPosition.y + y, playerCellPosition.z))?.name;
                    if (tilesName != null && tilesName.Contains("Entrance"))
                    {
                        nextToVent = false;
                        horizontalTileNearby = false;
                        entranceTileNearby = true;
                        break;
                    }
                    else
                    {
                        if (tilesName != null)
                        {
                            if (tilesName.Equals("VentilationHorizontalLR"))
                            {
                                horizontalTileNearby = true;
                            }
                        }
                    }
                }
                if (entranceTileNearby)
                {
                    break;
                }
            }

            nextToVent = horizontalTileNearby;

            // Crouching beside a duct draws the player at sorting order 1, as inside a duct,
            // instead of the usual 3.
            if (IsCrouching && nextToVent)
            {
                spriteRenderer.sortingOrder = 1;
            }
            else
            {
                spriteRenderer.sortingOrder = 3;
            }

            // Casts the player's collider 0.4 units upward against Terrain to see whether there is
            // room to stand.
            ContactFilter2D contactFilter2D = new ContactFilter2D();
            LayerMask myLayerMask = LayerMask.GetMask("Terrain");
            contactFilter2D.SetLayerMask(myLayerMask);
            contactFilter2D.useLayerMask = true;
            var results = new System.Collections.Generic.List<RaycastHit2D>();

            collider.Cast(Vector2.up, contactFilter2D, results, 0.4f);

            bool hasObjectAbove = false;

            if (results.Count > 0)
            {
                hasObjectAbove = true;
            }
            else
            {
                hasObjectAbove = false;
            }

            // The crouch state is left unchanged while beside a duct.
            if (!InVent && !nextToVent)
            {
                // On the ground with room overhead, or while standing, crouch simply follows
                // LeftShift; otherwise the player stays crouched and the delay below decides.
                if (IsOnGround && (!hasObjectAbove || !IsCrouching))
                {
                    IsCrouching = Input.GetKey(KeyCode.LeftShift);
                }
                else
                {
                    standUpDelay += Time.deltaTime;

                    // After 0.55 s the player stands as soon as there is room and LeftShift is up.
                    // The timer keeps its value until then, so later blocked steps do not wait
                    // again.
                    if (standUpDelay > 0.55f)
                    {
                        if (!hasObjectAbove && !Input.GetKey(KeyCode.LeftShift))
                        {
                            IsCrouching = false;
                            standUpDelay = 0;
                        }
                    }
                }
            }

            Debug.Log("IsCrouching: " + IsCrouching);

            // Crouched movement takes a fixed step of crouchSpeed times the frame time in the
            // input's direction, whatever the input's size: crouchSpeed 2 and a 0.02 s step give
            // 0.04 units.
            if (IsCrouching && IsOnGround)
            {
                float crouchedSpeed = Input.GetAxis("Horizontal");
                // Beside a duct, collider and gravity are switched off and velocity cleared, so
                // the player holds height at the entrance.
                if (nextToVent)
                {
                    collider.enabled = false;
                    rb.gravityScale = 0;
                    rb.velocity = Vector2.zero;
                }
                else
                {
                    collider.enabled = true;
                    rb.gravityScale = 1;
                }

                if (crouchedSpeed > 0)
                {
                    playerController.StartCoroutine(MovePosition(Vector3.right * playerController.crouchSpeed * Time.deltaTime));
                }
                else if (crouchedSpeed < 0)
                {
                    playerController.StartCoroutine(MovePosition(Vector3.left * playerController.crouchSpeed * Time.deltaTime));
                }
            }

            // Enters the duct when crouched beside one with a Ventilation tile under the player;
            // the InVent setter takes the player off physics.
            if (ventilationMap.GetTile<Tile>(ventilationMap.WorldToCell(playerController.transform.position)) != null)
            {
                if (ventilationMap.GetTile<Tile>(ventilationMap.WorldToCell(playerController.transform.position)).name.Contains("Ventilation") && IsCrouching && nextToVent)
                {
                    InVent = true;
                    nextToVent = false;
                }
            }

            // Restores collision and gravity once no duct is beside the player.
            if (nextToVent == false && !InVent)
            {
                collider.enabled = true;
                rb.gravityScale = 1;
            }

            if (IsCrouching)
            {
                collider.size = crouchCollider;
            }
            else
            {
                collider.size = startColliderDimensions;
            }
        }

        crouchUpdateDelay -= Time.deltaTime;
    }

    /// <summary>
    /// Sets sprite facing from the x part of the step, so a vertical move with a leftward snap also
    /// flips it. With smoothFactor 1 the loop runs once at t = 1, placing the player at start plus
    /// delta inside StartCoroutine, before the first yield.
    /// </summary>
    private IEnumerator MovePosition(Vector3 deltaPos)
    {
        int smoothFactor = 1;

        spriteRenderer.flipX = deltaPos.x < 0;

        Vector3 startPosition = playerController.transform.position;
        for (int i = 1; i <= smoothFactor; i++)
        {
            playerController.transform.position = Vector3.Lerp(startPosition, startPosition + deltaPos * smoothFactor, i * 1.0f / smoothFactor);
            yield return null;
        }
    }
}
