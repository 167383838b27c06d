/*
 * Opens the inspector-set URL and stores 1 under "rated", or stores 2 when the player declines for
 * good.
 */
using UnityEngine;

public class RateGame : MonoBehaviour
{
    [SerializeField]
    private string URL;

    public void Rategame()
    {
        Application.OpenURL(URL);
        PlayerPrefs.SetInt("rated", 1);
    }

    public void NeverRate()
    {
        PlayerPrefs.SetInt("rated", 2);
    }

}
