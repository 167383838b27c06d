/*
 * Keeps the player's GameData in memory behind properties, loading it on Awake and saving through
 * DataSaver. Coin, key and key-slot changes save at once and then fire OnCoinsChanged or
 * OnKeysChanged. The levelsCompleted and qIndex setters save, but the keys and keySlots setters do
 * not. The instance that woke last is the static one, and it saves again when destroyed.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;
    
    public System.Action OnKeysChanged;
    public System.Action OnCoinsChanged;

    private DataSaver m_Saver;
    private GameData m_Data;
    
    public int coins
    {
        get { return m_Data.coins; }
    }

    public int keys
    {
        get { return m_Data.keys; }
        set { m_Data.keys = value; }
    }
    
    public int keySlots
    {
        get { return m_Data.keySlots; }
        set { m_Data.keySlots = value; }
    }

    public int levelsCompleted
    {
        get { return m_Data.levelsCompleted; }
        set
        {
            m_Data.levelsCompleted = value;
            SaveData();
        }
    }

    public int qIndex
    {
        get { return m_Data.quality; }
        set
        {
            m_Data.quality = value;
            SaveData();
        }
    }

    private void Awake()
    {
        // Any later PlayerData replaces this reference; OnDestroy saves only for the current one.
        instance = this;
        m_Saver = new DataSaver();
        // A fresh GameData holds the defaults; loading overwrites them field by field, so without
        // a save file the defaults stay.
        m_Data = new GameData();
        LoadData();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            SaveData();
        }
    }

    public void SaveData()
    {
        m_Saver.SaveData(m_Data);
    }

    public void LoadData()
    {
        m_Saver.LoadData(m_Data);
    }

    public void DeleteData()
    {
        m_Saver.Delete();
    }
    
    public void AddCoins(int amount)
    {
        // Zero or negative amounts are ignored, with no save and no event.
        if (amount <= 0)
            return;

        m_Data.coins += amount;
        SaveData();

        if (OnCoinsChanged != null)
            OnCoinsChanged();
    }

    public void RemoveCoins(int amount)
    {
        if (amount <= 0)
            return;

        m_Data.coins -= amount;

        // Clamps at zero; 1 coin minus 3 leaves 0.
        if (m_Data.coins < 0)
            m_Data.coins = 0;

        SaveData();

        if (OnCoinsChanged != null)
            OnCoinsChanged();
    }
    
    public void AddKeys(int amount)
    {
        if (amount <= 0)
            return;

        m_Data.keys += amount;
        
        // Keys never exceed keySlots here; with 3 slots, 2 keys plus 5 gives 3.
        if (m_Data.keys > m_Data.keySlots)
            m_Data.keys = m_Data.keySlots;
        
        SaveData();

        if (OnKeysChanged != null)
            OnKeysChanged();
    }

    public void RemoveKeys(int amount)
    {
        if (amount <= 0)
            return;

        m_Data.keys -= amount;

        if (m_Data.keys < 0)
            m_Data.keys = 0;

        SaveData();

        if (OnKeysChanged != null)
            OnKeysChanged();
    }

    public void AddKeySlot(int amount)
    {
        if (amount <= 0)
            return;

        m_Data.keySlots += amount;
        SaveData();

        if (OnKeysChanged != null)
            OnKeysChanged();
    }
}
