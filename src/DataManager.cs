using MiniFramework;
using System;
using System.IO;
using UnityEngine;

// Levels and base food come from the data file, the player from the save file.
public class DataManager : MonoSingleton<DataManager>
{
    public PlayerData playerData;
    GameData gameData;
    string SavePath => Path.Combine(Application.persistentDataPath, "PlayerData.json");

    void Awake()
    {
        gameData = JsonUtility.FromJson<GameData>(MonoSingleton<ResManager>.Instance.Load<TextAsset>("Assets/Data/GameData.json").text);
        // A new player starts at level 1 with no gold or diamonds.
        playerData = File.Exists(SavePath) ? JsonUtility.FromJson<PlayerData>(File.ReadAllText(SavePath)) : new PlayerData { curLevelId = 1 };
    }

    public LevelInfo GetLevelInfo(int id) => Array.Find(gameData.levels, level => level.id == id);
    public float BaseFoodBegin() => gameData.baseFoodBegin;
    public float BaseFoodRenew() => gameData.baseFoodRenew;
    public float BaseFoodMax() => gameData.baseFoodMax;
    public void Save() => File.WriteAllText(SavePath, JsonUtility.ToJson(playerData));

    [Serializable]
    public class GameData
    {
        public float baseFoodBegin, baseFoodRenew, baseFoodMax;
        public LevelInfo[] levels;
    }
}
