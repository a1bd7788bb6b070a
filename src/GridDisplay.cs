using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's planning grid (tagged "grid"): a cell per lane (row) and wave (column) at local
/// position (column, row, 0), each a "Drop" collider PixelAction drops minions on. Emptied when the
/// turn ends, so a placement is summoned and paid once.
/// </summary>
public class GridDisplay : MonoBehaviour {

    const int waves = 6;

    static GridDisplay instance;

    List<GridElement> gridElements = new List<GridElement>();

    public static GridDisplay Instance {
        get {
            return instance;
        }
    }

    public List<GridElement> GridElements {
        get {
            return gridElements;
        }
    }

    void Awake() {
        instance = this;
        int dropLayer = LayerMask.NameToLayer("Drop");
        for (int r = 0; r < GeneralSettings.gameFieldHeight; r++) {
            for (int c = 0; c < waves; c++) {
                GameObject cell = new GameObject("Cell_" + r + "_" + c);
                cell.layer = dropLayer;
                cell.transform.parent = transform;
                cell.transform.localPosition = new Vector3(c, r, 0);
                cell.AddComponent<BoxCollider>().size = Vector3.one;
                cell.AddComponent<SpriteRenderer>();
                GridElement ge = cell.AddComponent<GridElement>();
                ge.Row = r;
                ge.Col = c;
                ge.MinionID = -1;
                gridElements.Add(ge);
            }
        }
    }

    void Start() {
        TurnManager.Instance.TurnEndEvent += OnTurnEnd;
    }

    void OnTurnEnd() {
        foreach (GridElement ge in gridElements) {
            ge.MinionID = -1;
            ge.GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    void OnDestroy() {
        TurnManager.Instance.TurnEndEvent -= OnTurnEnd;
    }
}
