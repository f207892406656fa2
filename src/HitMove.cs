/*
 * Crowbar attack. On a left click while grounded, it plays the crowbar sound and removes vent
 * entrance tiles beside the player on the side of the cursor. SetUp must run first, to find the
 * tilemap on the Ventilation layer.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Linq;

public class HitMove : Move
{
    private Tilemap ventilationMap;
    public override void SetUp()
    {
        ventilationMap = Object.FindObjectsOfType<Tilemap>().First(tm => tm.gameObject.layer == LayerMask.NameToLayer("Ventilation"));
    }

    public override void Execute()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        if (!IsOnGround)
        {
            return;
        }

        sound.PlayCrowbarClip();

        // Cursor position relative to the player; only the sign of x is used. With the cursor
        // exactly level, nothing is cleared, though the sound has already played.
        Vector3 mousePos = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - playerController.transform.position);
        // Rounds the player's world position to whole numbers used as cell coordinates. At (3.4,
        // 2.6) that gives (3, 3), so a click to the right checks cells (4, 3) and (4, 2).
        int playerPosX = Mathf.RoundToInt(playerController.transform.position.x);
        int playerPosY = Mathf.RoundToInt(playerController.transform.position.y);
        int playerPosYBelow = playerPosY - 1;

        if (mousePos.x > 0)
        {
            Vector3Int rightTilePosition = new Vector3Int(playerPosX + 1, playerPosY, 0);
            // The bare rightTile test uses Unity's object truth check. Each matching entrance is
            // removed, its cell refreshed and the vent sound played, once per cleared cell.
            if (ventilationMap.GetTile<Tile>(rightTilePosition) is Tile rightTile && rightTile && rightTile.name.Contains("VentEntrance"))
            {
                ventilationMap.SetTile(rightTilePosition, null);
                ventilationMap.RefreshTile(rightTilePosition);
                sound.PlayVentClip();
            }

            Vector3Int rightBelowTilePosition = new Vector3Int(playerPosX + 1, playerPosYBelow, 0);
            if (ventilationMap.GetTile<Tile>(rightBelowTilePosition) is Tile rightBelowTile && rightBelowTile && rightBelowTile.name.Contains("VentEntrance"))
            {
                ventilationMap.SetTile(rightBelowTilePosition, null);
                ventilationMap.RefreshTile(rightBelowTilePosition);
                sound.PlayVentClip();
            }
        }
        else if (mousePos.x < 0)
        {
            // Mirror of the right side: checks the cell to the left and the one below it.
            Vector3Int leftTilePosition = new Vector3Int(playerPosX - 1, playerPosY, 0);
            if (ventilationMap.GetTile<Tile>(leftTilePosition) is Tile leftTile && leftTile && leftTile.name.Contains("VentEntrance"))
            {
                ventilationMap.SetTile(leftTilePosition, null);
                ventilationMap.RefreshTile(leftTilePosition);
                sound.PlayVentClip();
            }

            Vector3Int belowLeftTilePosition = new Vector3Int(playerPosX - 1, playerPosYBelow, 0);
            if (ventilationMap.GetTile<Tile>(belowLeftTilePosition) is Tile belowLeftTile && belowLeftTile && belowLeftTile.name.Contains("VentEntrance"))
            {
                ventilationMap.SetTile(belowLeftTilePosition, null);
                ventilationMap.RefreshTile(belowLeftTilePosition);
                sound.PlayVentClip();
            }
        }
    }
}
