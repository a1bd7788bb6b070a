/*
 * Enemy grid cell; minionID -1 means empty, and col picks the summon batch.
 */
using UnityEngine;

public class GridElementData {
    public float str;
    public int row;
    public int col;
    public int minionID = -1;
}
