using UnityEngine;

/// <summary>
/// A cell of the planning grid: Row is the lane, Col the wave, MinionID -1 when empty.
/// </summary>
public class GridElement : MonoBehaviour {
    public int Row;
    public int Col;
    public int MinionID = -1;

    /// <summary>
    /// Holds the minion and shows its icon; a minion already there is replaced.
    /// </summary>
    public void AddMinion(int id, Sprite icon) {
        MinionID = id;
        GetComponent<SpriteRenderer>().sprite = icon;
    }
}
