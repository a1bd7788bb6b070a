using UnityEngine;

/// <summary>
/// Holds whether the camera may move; PixelAction clears it while a button is held.
/// </summary>
public class CameraMove : MonoBehaviour {
    public static bool canMove = true;
}
