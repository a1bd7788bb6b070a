/*
 * A start button that is visible only during the pre-turn. It follows TurnManager's pre-turn and
 * turn-start events, and clicking it starts the turn. OnDestroy unsubscribes both handlers.
 */
using UnityEngine;

public class StartTurn : MonoBehaviour {
    void Awake() {
        TurnManager.Instance.PreTurntEvent += OnPreTurntEvent;
        TurnManager.Instance.TurnStartEvent += OnTurnStartEvent;
    }

    void OnTurnStartEvent() {
        gameObject.SetActive(false);
    }

    void OnPreTurntEvent() {
        gameObject.SetActive(true);
    }

    public void OnMouseDown() {
        TurnManager.Instance.TurnStart();
    }

    void OnDestroy() {
        TurnManager.Instance.PreTurntEvent -= OnPreTurntEvent;
        TurnManager.Instance.TurnStartEvent -= OnTurnStartEvent;

    }

}
