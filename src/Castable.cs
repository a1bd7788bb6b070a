/*
 * Wraps a minion or spell id with its type and reads its data from MinionIOManager when
 * constructed, so name, tier and cost are fixed once the object exists.
 */
using UnityEngine;
using SimpleJSON;

public class Castable {
    protected int id; //VAGY A MINION ID-JA VAGY A SPELL ID-JA
    protected ActionType type;
    public string name;
    public int cost;
    public int tier;
    public Castable(int AssociatedID, ActionType AssociatedType) {
        id = AssociatedID;
        type = AssociatedType;
        // For any type other than creature, name stays null and tier stays 0.
        if (type == ActionType.creature) {
            name = (string)MinionIOManager.Instance.GetDataByID(id)["name"];
            tier = MinionIOManager.Instance.GetDataByID(id)["tier"].AsInt;
        }

        cost = MinionIOManager.Instance.GetMinionCost(AssociatedID);
    }

    public int Id {
        get {
            return id;
        }
    }

    public ActionType Type {
        get {
            return type;
        }
    }
}
