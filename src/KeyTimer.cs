/*
 * Each frame shows the seconds left until the next key as zero-padded minutes and seconds, and
 * switches to page 2 once keys equal keySlots.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyTimer : MonoBehaviour {
    public Text timeRemaining;

    private void Update (){

        int min = TimeReward.instance.TimeRemainingTillNextKey() / 60;
        int secs = TimeReward.instance.TimeRemainingTillNextKey() % 60;

        string mins = min.ToString();
        string sec = secs.ToString();

        
            // For 125 seconds, min 2 and secs 5 become "02 : 05".
            if (min <= 9) {
                mins = "0" + min.ToString();
            }
            if (secs <= 9) {
                sec = "0" + secs.ToString();
            }
        

        timeRemaining.text = mins + " : " + sec;

        if (PlayerData.instance.keys == PlayerData.instance.keySlots) {

            UIManager.instance.EnableCanvas(2);
        }


    }
}
