/*
 * Builds a five-column grid of faction slots from the faction data and shows one scroll of details
 * for the chosen slot. It also handles buying the chosen faction with rubies. Clicking a slot
 * calls OpenScroll, which closes any open scroll first and then runs StartOpen to fill the
 * render-to-texture view and spawn a new scroll. The buy button goes through UnlockFaction and
 * then BurnScroll. selectedItem and activeScroll are the shared state these steps read and reset.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class PixelShop : MonoBehaviour {


    public GameObject scrollPrefab;
    public GameObject slot;
    public GameObject itemHolder;
    public PixelShopRenderToTexture renderToTexture;
    public TextMesh coin;
    public GameObject soldEffect;

    static PixelShop instance;

    private GameObject activeScroll;

    private PixelShopItem selectedItem;

    public static PixelShop Instance
    {
        get
        {
            return instance;
        }
    }

    public PixelShopItem SelectedItem
    {
        get
        {
            return selectedItem;
        } 
    }

    void Awake()
    {
        // Other shop classes reach this object through Instance, so a second PixelShop in the
        // scene would replace the first.
        instance = this;

        GetFactions();

        coin.text = Common.player.Ruby.ToString();
    }

    private void GetFactions()
    {
        // Slots are laid out 0.5 units apart; x moves right across a row and y steps down by 0.5
        // for each new row.
        float x = 0;
        float y = 0;
        for (int i = 0; i < FactionIOManager.Instance.DataCount; i++)
        {
            // Starts a new row every fifth slot. For example, i=7 lands in row 1 (y=-0.5) at
            // column 2 (x=1.0), because i=5 resets x to 0.
            if(i % 5 == 0 && i != 0)
            {
                y = y - 0.5f;
                x = 0;
            }

            JSONNode data = FactionIOManager.Instance.GetDataByID(i);
            GameObject s = Instantiate(slot);
            s.transform.parent = itemHolder.transform;
            s.transform.localPosition = Vector3.zero + new Vector3(x, y, 0);
            s.transform.localScale = Vector3.one;
            s.GetComponent<PixelShopItem>().Init(i, data["name"], data["description"], data["image"]);
            
            x = x + 0.5f;
        }
    }

    public void OpenScroll(PixelShopItem item)
    {
        // Clicking the slot that is already selected, or passing null, does nothing.
        if (item == selectedItem || item == null) return;

        if (activeScroll != null)
        {
            // selectedItem is set before the delayed call so that StartOpen reads the new faction.
            selectedItem = item;
            activeScroll.GetComponent<Animation>().Play("Close");
            // The new scroll opens 0.3s after the close clip ends, and the old one is destroyed
            // 0.2s after that.
            Invoke("StartOpen", activeScroll.GetComponent<Animation>().GetClip("Close").length + 0.3f);
            Destroy(activeScroll, activeScroll.GetComponent<Animation>().GetClip("Close").length + 0.5f);
            // Already closing, so StartOpen must not close it again.
            activeScroll = null;
        }
        else
        {
            selectedItem = item;
            StartOpen();
            
        }
    }

    /// <summary>
    /// Only the scroll object changes here; selectedItem stays set, so clicking the same slot again
    /// is ignored by OpenScroll.
    /// </summary>
    public void CloseScroll(GameObject scrollTolClose)
    {
        if (scrollTolClose == null) return;
        // Play Close Scroll Animation
        scrollTolClose.GetComponent<BoxCollider>().enabled = false;
        scrollTolClose.GetComponent<Animation>().Play("Close");
        Destroy(scrollTolClose, scrollTolClose.GetComponent<Animation>().GetClip("Close").length + 0.3f);
    }

    private void StartOpen()
    {
        // Capitalises the first letter, so "orc" becomes "Orc". An empty faction name throws here.
        renderToTexture.factionName.text = char.ToUpper(selectedItem.factionName[0]) + selectedItem.factionName.Substring(1);
        // Close last scroll if active
        if (activeScroll != null)
        {
            activeScroll.GetComponent<Animation>().Play("Close");
            Destroy(activeScroll, activeScroll.GetComponent<Animation>().GetClip("Close").length + 0.5f);
        }

        int i = 0;
        // Fills the minion slots in the order the dictionary enumerates them. More entries than
        // renderToTexture.minions holds would run past the array.
        foreach (KeyValuePair<string,Sprite> kvp in selectedItem.minionImages)
        {
            renderToTexture.minions[i].sprite = kvp.Value;
            renderToTexture.SetName(renderToTexture.minions[i], kvp.Key);
            i++;
        }

        renderToTexture.spell.sprite = selectedItem.spellImage.Value;
        renderToTexture.SetName(renderToTexture.spell, selectedItem.spellImage.Key);

        // Open Scroll
        activeScroll = Instantiate(scrollPrefab);
        // Places the scroll at z=-6 and turns it 180 degrees about Y.
        activeScroll.transform.position = new Vector3(0, 0, -6);
        activeScroll.transform.eulerAngles = new Vector3(0, 180, 0);
    }

    public void UpdateCoin()
    {
        GameObject.Find("Coins").GetComponent<TextMesh>().text = Common.player.Ruby.ToString();
    }

    /// <summary>
    /// Example: with 150 rubies and the default cost of 100, Ruby drops to 50, the faction is
    /// unlocked and the method returns true. If the faction is already owned but rubies are short,
    /// "Not enough coin!" is logged.
    /// </summary>
    public bool UnlockFaction(int cost = 100)
    {
        bool status = false;
        int id = selectedItem.ID;
        if (!Common.player.UnlockedFaction.Contains(id) && Common.player.Ruby >= cost)
        {
            Common.player.Ruby -= cost;
            Common.player.UnlockFaction(id);
            status = true;
            Debug.Log("Purchased!");
            // Runs CheckState again so the slot gets its sold marker straight away.
            selectedItem.CheckState();
            UpdateCoin();
        }
        else if (Common.player.Ruby < cost)
        {
            Debug.Log("Not enough coin!");
        }
        else
        {
            Debug.Log("Already purchased!");
        }
        return status;
    }

    /// <summary>
    /// Stops further clicks and hides the buy button, then plays the burn effect and destroys the
    /// scroll after 5s. Clearing both fields lets the next OpenScroll open at once, with no close
    /// delay.
    /// </summary>
    public void BurnScroll()
    {
        activeScroll.GetComponent<BoxCollider>().enabled = false;
        activeScroll.transform.FindChild("BuyButton").gameObject.SetActive(false);
        activeScroll.transform.gameObject.name = "BurningScroll";
        activeScroll.transform.FindChild("BurnAwayEffect").gameObject.SetActive(true);
        Destroy(activeScroll, 5);
        activeScroll = null;
        selectedItem = null;

    }
}
