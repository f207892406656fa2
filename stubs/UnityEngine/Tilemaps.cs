// Stands in for Unity (UnityEngine.Tilemaps, UnityEngine.Experimental.Rendering.LWRP): tiles,
// tilemaps and 2D lights. A plain stand-in written from the scripts' calls, not Unity itself:
// cells are of size 1 from the origin, and nothing is drawn or lit.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
        }

        public virtual bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go)
        {
            return true;
        }
    }

    public class Tile : TileBase
    {
    }

    /// <summary>
    /// The tilemap as a tile sees it; no tile here asks anything of it.
    /// </summary>
    public class ITilemap
    {
    }

    public struct TileData
    {
        public Matrix4x4 transform;
        public Color color;
        public Sprite sprite;
        public GameObject gameObject;
    }

    public class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public T GetTile<T>(Vector3Int position) where T : TileBase
        {
            return tiles.GetValueOrDefault(position) as T;
        }

        /// <summary>
        /// Stores the tile (null clears the cell). A tile whose data names a game object gets a
        /// copy of it in the cell, under the tilemap; StartUp follows, with that copy or null.
        /// </summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            tiles.Remove(position);
            if (!tile)
            {
                return;
            }
            tiles[position] = tile;
            ITilemap tilemap = new ITilemap();
            TileData tileData = new TileData();
            tile.GetTileData(position, tilemap, ref tileData);
            GameObject go = tileData.gameObject ? Instantiate(tileData.gameObject, transform) : null;
            if (go)
            {
                go.transform.position = CellToWorld(position) + new Vector3(0.5f, 0.5f, 0);
            }
            tile.StartUp(position, tilemap, go);
        }

        /// <summary>
        /// Unity redraws the cell; nothing is drawn here.
        /// </summary>
        public void RefreshTile(Vector3Int position)
        {
        }

        public Vector3Int WorldToCell(Vector3 position)
        {
            return new Vector3Int((int)System.Math.Floor(position.x), (int)System.Math.Floor(position.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int position)
        {
            return new Vector3(position.x, position.y, 0);
        }
    }
}

namespace UnityEngine.Experimental.Rendering.LWRP
{
    public class Light2D : MonoBehaviour
    {
        public enum LightType
        {
            Parametric,
            Freeform,
            Sprite,
            Point,
            Global,
        }

        public LightType lightType;
        public Color color;
        public float pointLightInnerAngle;
        public float pointLightOuterAngle;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius;
    }
}
