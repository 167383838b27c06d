/*
 * Saves and loads GameData as JSON in a single file under the app's persistent data path.
 */
using UnityEngine;
using System.IO;

public class DataSaver
{
    private static readonly string saveFile = "Data.sv";

    public static string GetSaveFileName()
    {
        return Path.Combine(Application.persistentDataPath, saveFile);
    }
    
    public void SaveData(GameData data)
    {
        // FileMode.Create replaces any earlier save in full.
        StreamWriter stream =
            new StreamWriter(new FileStream(GetSaveFileName(), FileMode.Create));
        stream.Write(JsonUtility.ToJson(data));
        stream.Close();
    }

    public bool LoadData(GameData data)
    {
        if (File.Exists(GetSaveFileName()))
        {
            StreamReader stream = new StreamReader(new FileStream(GetSaveFileName(), FileMode.Open));
            // Fills the passed object in place, so any field absent from the JSON keeps the value
            // the caller already set.
            JsonUtility.FromJsonOverwrite(stream.ReadToEnd(),data);
            stream.Close();
            return true;
        }

        // With no save file the data is left untouched and false is returned.
        return false;
    }

    public void Delete()
    {
        File.Delete(GetSaveFileName());
    }
}
