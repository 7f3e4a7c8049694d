/*
 * Loads the game's design tables into static fields and answers lookups by id, index, quality or
 * level. Load calls Initialize, which registers the number importers and creates any missing
 * container. It then fills each list from a JSON array and replaces the common row only when that
 * table parsed. Each lookup scans its list in order and returns the first match or null.
 * Initialize or Load must run before any lookup, and again after Destroy, because Destroy nulls
 * every container.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Holds the design tables, read from JSON text assets in Resources/Data with LitJson: the common
/// row, characters, camera presets, obstacles, obstacle balance and levels.
/// </summary>
public static class cExcelDataManager
{
    /// <summary>
    /// Prefix under a Resources folder, so "CharacterData" is loaded from "Data/CharacterData".
    /// </summary>
    private const string DATA_PATH = "Data/";

    private static cCommonData _commonData = null;
    private static List<cCharacterData> _characterDataList = null;
    private static List<cCameraData> _cameraDataList = null;
    private static List<cObstacleData> _obstacleDataList = null;
    private static List<cObstacleBalanceData> _obstacleBalanceDataList = null;
    private static List<cLevelData> _levelDataList = null;

    /// <summary>
    /// Null after Destroy, and a row of default values between Initialize and a successful Load.
    /// </summary>
    public static cCommonData CommonData { get { return _commonData; } }
    /// <summary>
    /// The live list, not a copy: Load clears and refills this same object, so a caller holding it
    /// sees the reloaded rows.
    /// </summary>
    public static List<cObstacleData> ObstacleDataList { get { return _obstacleDataList; } }

    #region LifeCycle

    public static void Initialize()
    {
        // Registered before any table is parsed, so float and double fields accept whole numbers
        // too large for an int.
        RegisterJsonImporter();

        // Containers are created only when absent, so calling Initialize again keeps rows that are
        // already loaded.
        if (_commonData == null)
        {
            _commonData = new cCommonData();
        }

        if (_characterDataList == null)
        {
            _characterDataList = new List<cCharacterData>();
        }

        if (_cameraDataList == null)
        {
            _cameraDataList = new List<cCameraData>();
        }

        if (_obstacleDataList == null)
        {
            _obstacleDataList = new List<cObstacleData>();
        }

        if (_obstacleBalanceDataList == null)
        {
            _obstacleBalanceDataList = new List<cObstacleBalanceData>();
        }

        if (_levelDataList == null)
        {
            _levelDataList = new List<cLevelData>();
        }
    }

    /// <summary>
    /// Reads every table again; a missing table leaves its list empty.
    /// </summary>
    public static void Load()
    {
        Initialize();

        cCommonData commonData = LoadTable<cCommonData>("CommonData");
        // A missing or empty common table keeps the previous row, or the default row from
        // Initialize, so CommonData does not become null.
        if (commonData != null)
        {
            _commonData = commonData;
        }

        // Each list is cleared before it is filled, so loading twice never doubles the rows.
        LoadTableList("CharacterData", _characterDataList);
        LoadTableList("CameraData", _cameraDataList);
        LoadTableList("ObstacleData", _obstacleDataList);
        LoadTableList("ObstacleBalanceData", _obstacleBalanceDataList);
        LoadTableList("LevelData", _levelDataList);
    }

    /// <summary>
    /// Until Initialize or Load runs again, every list lookup throws on its null list.
    /// </summary>
    public static void Destroy()
    {
        _commonData = null;
        _characterDataList = null;
        _cameraDataList = null;
        _obstacleDataList = null;
        _obstacleBalanceDataList = null;
        _levelDataList = null;
    }

    /// <summary>
    /// LitJson reads a whole number too large for an int as a long, which it does not put into a
    /// float or double field by itself.
    /// </summary>
    public static void RegisterJsonImporter()
    {
        JsonMapper.RegisterImporter<long, double>(inValue => (double)inValue);
        JsonMapper.RegisterImporter<long, float>(inValue => (float)inValue);
    }

    #endregion

    #region Character

    public static cCharacterData GetCharacterData(int inCharacterID)
    {
        // If ids repeat, the first row in table order wins; an unknown id gives null.
        for (int i = 0; i < _characterDataList.Count; ++i)
        {
            if (_characterDataList[i].id == inCharacterID)
            {
                return _characterDataList[i];
            }
        }

        return null;
    }

    public static int GetCharacterDataListCount()
    {
        return _characterDataList.Count;
    }

    /// <summary>
    /// Highest character id in the table.
    /// </summary>
    public static int GetCharacterDataLastID()
    {
        // Starts at 0, so an empty table, or one holding only ids below 1, gives 0; ids 1, 3, 2
        // give 3.
        int lastID = 0;
        for (int i = 0; i < _characterDataList.Count; ++i)
        {
            if (_characterDataList[i].id > lastID)
            {
                lastID = _characterDataList[i].id;
            }
        }

        return lastID;
    }

    #endregion

    #region Camera

    public static cCameraData GetCameraData(int inCameraID)
    {
        for (int i = 0; i < _cameraDataList.Count; ++i)
        {
            if (_cameraDataList[i].id == inCameraID)
            {
                return _cameraDataList[i];
            }
        }

        return null;
    }

    #endregion

    #region Obstacle

    public static cObstacleData GetObstacleData(int inObstacleID)
    {
        for (int i = 0; i < _obstacleDataList.Count; ++i)
        {
            if (_obstacleDataList[i].obstacleId == inObstacleID)
            {
                return _obstacleDataList[i];
            }
        }

        return null;
    }

    public static cObstacleBalanceData GetObstacleBalanceData(int inIndex)
    {
        for (int i = 0; i < _obstacleBalanceDataList.Count; ++i)
        {
            if (_obstacleBalanceDataList[i].index == inIndex)
            {
                return _obstacleBalanceDataList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Adds every balance row of the quality to the list; the list is not cleared first.
    /// </summary>
    public static void GetObstacleBalanceDataInQuality(int inQuality, ref List<cObstacleBalanceData> outList)
    {
        // outList must already exist; calling twice with quality 2 adds every quality-2 row twice.
        for (int i = 0; i < _obstacleBalanceDataList.Count; ++i)
        {
            if (_obstacleBalanceDataList[i].quality == inQuality)
            {
                outList.Add(_obstacleBalanceDataList[i]);
            }
        }
    }

    #endregion

    #region Level

    public static cLevelData GetLevelData(int inLevel)
    {
        for (int i = 0; i < _levelDataList.Count; ++i)
        {
            if (_levelDataList[i].level == inLevel)
            {
                return _levelDataList[i];
            }
        }

        return null;
    }

    #endregion

    #region Private

    private static string LoadText(string inName)
    {
        // Resources.Load gives null for a missing asset; that case is logged and passed on as null
        // text.
        TextAsset textAsset = Resources.Load<TextAsset>(DATA_PATH + inName);
        if (textAsset == null)
        {
            Debug.LogError("cExcelDataManager: no table " + DATA_PATH + inName);
            return null;
        }

        return textAsset.text;
    }

    private static T LoadTable<T>(string inName) where T : class
    {
        string text = LoadText(inName);
        // Null or empty text yields null, so a missing table and an empty file are handled alike.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        return JsonMapper.ToObject<T>(text);
    }

    private static void LoadTableList<T>(string inName, List<T> outList)
    {
        // The list is cleared first, so a failed read leaves it empty instead of keeping the old
        // rows.
        outList.Clear();

        // A table file holds a top-level JSON array; it is read as T[] and copied into the
        // caller's list in file order.
        T[] rowArray = LoadTable<T[]>(inName);
        if (rowArray != null)
        {
            outList.AddRange(rowArray);
        }
    }

    #endregion
}
