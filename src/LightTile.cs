/*
 * Tile asset that places a 2D point light in each cell. GetTileData gives every cell the sprite, a
 * white tint, an identity transform and the LightBase prefab loaded from Resources. The tilemap
 * instantiates that prefab and passes it to StartUp, which names it after the sprite and adds a
 * Light2D set from the colour, angle and radius fields.
 */
using System;
using UnityEngine.Experimental.Rendering.LWRP;
using UnityEngine.Tilemaps;

[Serializable]
[UnityEngine.CreateAssetMenu(menuName = "Tiles/Light Tile")]
public class LightTile : TileBase
{
    public UnityEngine.Sprite sprite;
    public UnityEngine.Color lightColor;
    public float innerAngle;
    public float outerAngle;
    public float radius;

    public override void GetTileData(UnityEngine.Vector3Int location, ITilemap tileMap, ref TileData tileData)
    {
        tileData.transform = UnityEngine.Matrix4x4.identity;
        tileData.color = UnityEngine.Color.white;
        tileData.sprite = sprite;
        tileData.gameObject = UnityEngine.Resources.Load<UnityEngine.GameObject>("LightBase");
    }

    public override bool StartUp(UnityEngine.Vector3Int position, ITilemap tilemap, UnityEngine.GameObject go)
    {
        if (go != null)
        {
            go.name = sprite.name;
            Light2D light = go.AddComponent<Light2D>();
            light.lightType = Light2D.LightType.Point;
            light.color = lightColor;
            light.pointLightInnerAngle = innerAngle;
            light.pointLightOuterAngle = outerAngle;
            // The inner radius is fixed at 0, so only the outer radius comes from the asset.
            light.pointLightInnerRadius = 0;
            light.pointLightOuterRadius = radius;
        }
        // Returns true whether or not a prefab instance was passed in.
        return true;
    }
}
