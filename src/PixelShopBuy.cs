/*
 * Buy button: tries to unlock the selected faction and burns the scroll only on success.
 */
using UnityEngine;

public class PixelShopBuy : MonoBehaviour {

    void OnMouseDown()
    {
        Debug.Log("Buy");
        if(PixelShop.Instance.UnlockFaction())
        {
            PixelShop.Instance.BurnScroll();
        }
    }
}
