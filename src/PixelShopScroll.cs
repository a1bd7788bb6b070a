/*
 * Hides the buy button for factions already owned; clicking the scroll closes it.
 */
using UnityEngine;

public class PixelShopScroll : MonoBehaviour {

    void Start()
    {
        if (PixelShop.Instance.SelectedItem.purchased)
        {
            transform.Find("BuyButton").gameObject.SetActive(false);
        }
    }

    void OnMouseDown()
    {
        PixelShop.Instance.CloseScroll(this.gameObject);
    }
}
