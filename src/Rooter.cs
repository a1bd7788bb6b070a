using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a rooting obstacle's model: roots every live, non-flying minion of its lane within the
/// obstacle's range (a Rooted component on the minion), and frees them when the model is destroyed.
/// </summary>
public class Rooter : MonoBehaviour {

    public PixelObstacle parent;

    List<Rooted> rooted = new List<Rooted>();

    void Update() {
        if (parent == null || parent.IsDead)
            return;

        List<PixelInteractable> inLane = Common.gameManager.interactableInGame[parent.Lane];
        for (int i = 0; i < inLane.Count; i++) {
            PixelMinion pm = inLane[i] as PixelMinion;
            if (pm == null || pm.IsDead || pm.IsFlying)
                continue;
            if (pm.GO.GetComponent<Rooted>() != null)
                continue;
            // Measured as the obstacle's own attack range is (PixelInteractable.InAttackRange).
            if (Vector2.Distance(pm.Model.transform.position, transform.position) <= parent.Range) {
                rooted.Add(pm.GO.AddComponent<Rooted>());
            }
        }
    }

    void OnDestroy() {
        foreach (Rooted r in rooted) {
            if (r != null)
                Destroy(r);
        }
    }
}
