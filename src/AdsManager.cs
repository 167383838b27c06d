/*
 * Plays Unity Ads for a rewarded placement and a plain video placement, reached through a static
 * instance. Both rewarded methods check that the ad is ready, then pass their own callback. The
 * key callback grants one key and the coin callback grants one coin through PlayerData, and each
 * then enables UI canvas 2. They only do this when the ad plays to the end; a skipped or failed ad
 * only logs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first AdsManager to wake; later ones leave it unchanged but are not destroyed.
    /// </summary>
    public static AdsManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowRewardedAdforKey()
    {
        if (IsAdReady())
        {
            ShowOptions options = new ShowOptions
            {
                resultCallback = RewardKey
            };
            
            // When the rewarded placement is not ready, nothing happens and nothing is logged.
            Advertisement.Show("rewardedVideo", options);
        }
    }
    
    public void ShowRewardedAdforCoin()
    {
        if (IsAdReady())
        {
            ShowOptions options = new ShowOptions
            {
                resultCallback = RewardCoin
            };
            
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public bool IsAdReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowVideoAd()
    {
        if(Advertisement.IsReady("video"))
            Advertisement.Show("video");
    }
    
    void RewardKey(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // AddKeys caps the total at keySlots, so a player with full slots gains nothing
                // here but still gets canvas 2.
                PlayerData.instance.AddKeys(1);
                UIManager.instance.EnableCanvas(2);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Internet unavailable.");
                break;
        }
    }
    
    void RewardCoin(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerData.instance.AddCoins(1);
                UIManager.instance.EnableCanvas(2);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Internet unavailable.");
                break;
        }
    }
}
