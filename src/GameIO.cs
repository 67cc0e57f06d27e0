/*
 * Saves and loads PlayerVals.current with BinaryFormatter to savedGames.gd under
 * Application.persistentDataPath. Save writes the whole object each time. Load replaces the
 * current object when the file exists. Otherwise it fills the existing object with a zeroed 5-pack
 * by 25-level star table and marks only the first pack.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class GameIO {
    public static void Save()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // File.Create overwrites any earlier save.
        FileStream fileStream = File.Create(Application.persistentDataPath + "/savedGames.gd");

        binaryFormatter.Serialize(fileStream, PlayerVals.current);
        fileStream.Close();
    }

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (FileStream fileStream = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open))
                PlayerVals.current = (PlayerVals)binaryFormatter.Deserialize(fileStream);
        }
        else {
            // New arrays start as zeros. The loop sets the first pack to zero again, and Packs
            // gives pack 0 the value 1.
            PlayerVals.current.LevelStars = new int[5,25];
            for (int i = 0; i < 25; i++)
                PlayerVals.current.LevelStars[0, i] = 0;
            PlayerVals.current.Packs = new int[5] { 1, 0, 0, 0, 0 };
        }
    }
}
