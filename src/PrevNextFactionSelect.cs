/*
 * Steps the faction selection page forward or back on click. It goes through the Page setter,
 * which ignores pages past the last and clamps below zero, then plays a click sound on a new
 * object kept across scene loads.
 */
using UnityEngine;
public class PrevNextFactionSelect : MonoBehaviour {

    public enum ButtonTypeSFaction {prev, next};
    public ButtonTypeSFaction buttonType;


	void OnMouseDown() {
        if (buttonType == ButtonTypeSFaction.next) {
            Common.factionSelect.Page++;
        }
        else if (buttonType == ButtonTypeSFaction.prev) {
            Common.factionSelect.Page--;
        }
        GameObject s = new GameObject("ClickSound");
        s.AddComponent<AudioSource>();
        s.AddComponent<AutoDestroy>();
        s.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
        s.GetComponent<AudioSource>().Play();
        DontDestroyOnLoad(s);
    }
}
