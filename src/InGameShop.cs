/*
 * Gates the free-key and free-coin buttons on ad availability each frame, and sells keys and key
 * slots for coins. Every coin purchase goes through canBuy, which spends the coins itself when the
 * balance covers the cost, so a true result means payment is already taken. A shortfall shows menu
 * page 5 through UIManager. Filling keys adds as many keys as the player's keySlots value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InGameShop : MonoBehaviour {
    public Button freeKey;
    public Button freeCoin;

    private void Update(){
        if(AdsManager.instance.IsAdReady())
        {
            freeKey.interactable = true;
            freeCoin.interactable = true;
        } else {
            freeKey.interactable = false;
            freeCoin.interactable = false;
        }
    }

    public void buyKeys(int keys)
    {
        PlayerData.instance.AddKeys(keys);
    }
    public void purchaseFillKeys()
    {
        if (canBuy(5))
        {
            fillKeys();
        }
        else
        {
            UIManager.instance.EnableCanvas(5);
        }
        
    }
    /// <summary>
    /// Slot 1 costs 10 coins; slot 2 costs 20 and also refills keys after adding the slot. Any
    /// other slot number shows page 5 without charging.
    /// </summary>
    public void buyKeySlot(int slot)
    {
        switch (slot)
        {
            case 1:
                if (canBuy(10))
                {
                    PlayerData.instance.AddKeySlot(slot);
                }
                else
                {
                    UIManager.instance.EnableCanvas(5);
                }
                break;
            case 2:
                if (canBuy(20))
                {
                    PlayerData.instance.AddKeySlot(slot);
                    fillKeys();
                }
                else
                {
                    UIManager.instance.EnableCanvas(5);
                }
                break;
            default:
                UIManager.instance.EnableCanvas(5);
                break;
        }
    }

    /// <summary>
    /// Checks and charges in one step: with 12 coins, cost 10 removes 10 and returns true; with 9
    /// coins nothing is removed and it returns false.
    /// </summary>
    private bool canBuy(int cost)
    {
        if (cost <= PlayerData.instance.coins)
        {
            PlayerData.instance.RemoveCoins(cost);
            return true;
        }
        else
            return false;
    }

    public void fillKeys()
    {
        PlayerData.instance.AddKeys(PlayerData.instance.keySlots);
    }
}
