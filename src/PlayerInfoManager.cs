using System.IO;
using LuaFramework;
using UnityEngine;

/// <summary>
/// Holds the player and saves it as JSON at Util.PlayerDataPath.
/// </summary>
public class PlayerInfoManager : AppView
{
    public static PlayerInfoManager Instance = null;

    public PlayerInfo PlayerInfo { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Reads the saved player (a new one on the first start), fills it from the config, which
    /// must be loaded first, and saves it.
    /// </summary>
    public void LoadData()
    {
        string data = ResMgr.LoadOldData();
        PlayerInfo = data != null ? JsonUtility.FromJson<PlayerInfo>(data) : new PlayerInfo();
        PlayerInfo.Init();
        SaveData();
    }

    public void SaveData()
    {
        File.WriteAllText(Util.PlayerDataPath, JsonUtility.ToJson(PlayerInfo));
    }
}
