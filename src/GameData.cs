/*
 * Save record written as JSON; the initializers give a new player three keys, three slots and four
 * coins.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{
   public int levelsCompleted;
   public DateTime lastKeyTime;
   public int keys = 3;
   public int keySlots = 3;
   public int coins = 4;
   public int quality = 2;
}
