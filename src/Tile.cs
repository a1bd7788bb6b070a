using UnityEngine;

/// <summary>
/// A field tile; lane is the lane it lies in (set by PixelTerrain).
/// </summary>
public class Tile : MonoBehaviour {
    public int lane;
}
