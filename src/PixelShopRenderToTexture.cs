/*
 * Holds the spell, title and three minion views that PixelShop fills; SetName writes a renderer's
 * "Name" child text.
 */
using UnityEngine;

public class PixelShopRenderToTexture : MonoBehaviour {

    public SpriteRenderer spell;
    public TextMesh factionName;
    public SpriteRenderer[] minions = new SpriteRenderer[3];

    public void SetName(SpriteRenderer minion, string n)
    {
        minion.transform.FindChild("Name").GetComponent<TextMesh>().text = n;
    }
}
