using System;
using UnityEngine;

/// <summary>
/// Refills keys over real time. The moment of the last refill, or of the spend from full that
/// LevelsUI stores, is kept under PlayerPrefs "lastKey" as DateTime ticks. Each new instance
/// replaces instance.
/// </summary>
public class TimeReward : MonoBehaviour
{
    #region Public Fields

    public static TimeReward instance;

    #endregion

    #region Private Fields

    [SerializeField] private int refillInterval = 600;

    #endregion

    #region MonoBehaviour Callbacks

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// While a slot is free, each interval passed adds one key and moves "lastKey" on by one
    /// interval, so keys earned while the game was closed arrive at start. With no time stored yet,
    /// the wait starts now.
    /// </summary>
    private void Update()
    {
        if (PlayerData.instance.keys >= PlayerData.instance.keySlots)
            return;

        if (PlayerPrefs.GetString("lastKey", "") == "")
        {
            PlayerPrefs.SetString("lastKey", DateTime.Now.Ticks.ToString());
            return;
        }

        DateTime lastKey = LastKeyTime();
        while (PlayerData.instance.keys < PlayerData.instance.keySlots &&
               DateTime.Now - lastKey >= TimeSpan.FromSeconds(refillInterval))
        {
            PlayerData.instance.AddKeys(1);
            lastKey = lastKey.AddSeconds(refillInterval);
            PlayerPrefs.SetString("lastKey", lastKey.Ticks.ToString());
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Seconds left to the next key, never below 0; a whole interval while no time is stored.
    /// </summary>
    public int TimeRemainingTillNextKey()
    {
        double passed = (DateTime.Now - LastKeyTime()).TotalSeconds;
        return Math.Max(0, (int)(refillInterval - passed));
    }

    #endregion

    #region Private Methods

    DateTime LastKeyTime()
    {
        string ticks = PlayerPrefs.GetString("lastKey", "");
        return ticks == "" ? DateTime.Now : new DateTime(long.Parse(ticks));
    }

    #endregion
}
