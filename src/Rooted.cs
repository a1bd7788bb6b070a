using UnityEngine;

/// <summary>
/// Marker: a minion carrying it stands still (PixelMinionView.Move). Added and removed by Rooter.
/// </summary>
public class Rooted : MonoBehaviour {
}
