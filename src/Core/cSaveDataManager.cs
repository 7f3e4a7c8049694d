/*
 * Stores the player's progress and obstacle records as two JSON files under
 * Application.persistentDataPath, and places them in cUserInfo's static slots. Paths are built
 * lazily on the first Load or save. Load replaces each object with the one read from its file or
 * with a fresh default. Each save method writes one object back on its own. Read failures are
 * logged as warnings and write failures as errors; neither is thrown to the caller.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// Keeps cUserInfo's two objects as JSON files in Application.persistentDataPath; Load reads them
/// or, when a file is missing or unreadable, starts again from new defaults.
/// </summary>
public class cSaveDataManager : cSingleton<cSaveDataManager>
{
    private const string USER_INFO_FILE_NAME = "UserInfoData.json";
    private const string OBSTACLE_INFO_FILE_NAME = "ObstacleInfoData.json";

    private string _userInfoFilePath = null;
    private string _obstacleInfoFilePath = null;

    #region LifeCycle

    public void Initialize()
    {
        // Reuses the table manager's long-to-float and long-to-double importers, so large whole
        // numbers in a save file import into float or double fields.
        cExcelDataManager.RegisterJsonImporter();

        _userInfoFilePath = Path.Combine(Application.persistentDataPath, USER_INFO_FILE_NAME);
        _obstacleInfoFilePath = Path.Combine(Application.persistentDataPath, OBSTACLE_INFO_FILE_NAME);
    }

    public void Load()
    {
        // Initialize sets both paths together, so checking one is enough.
        if (_userInfoFilePath == null)
        {
            Initialize();
        }

        cUserInfoData userInfoData = LoadFile<cUserInfoData>(_userInfoFilePath);
        if (userInfoData == null)
        {
            // A new default object stands in for a missing or unreadable file; it reaches disk
            // only when a save method runs.
            userInfoData = new cUserInfoData();
        }
        cUserInfo.UserInfoData = userInfoData;

        cObstacleInfoData obstacleInfoData = LoadFile<cObstacleInfoData>(_obstacleInfoFilePath);
        if (obstacleInfoData == null)
        {
            obstacleInfoData = new cObstacleInfoData();
        }
        cUserInfo.ObstacleInfoData = obstacleInfoData;
    }

    public void Destroy()
    {
        // Only the paths are cleared; the next Load or save rebuilds them through Initialize.
        _userInfoFilePath = null;
        _obstacleInfoFilePath = null;
    }

    #endregion

    #region Public

    public void SaveUserInfoDataFile()
    {
        if (_userInfoFilePath == null)
        {
            Initialize();
        }

        SaveFile(_userInfoFilePath, cUserInfo.UserInfoData);
    }

    public void SaveObstacleInfoDataFile()
    {
        if (_obstacleInfoFilePath == null)
        {
            Initialize();
        }

        SaveFile(_obstacleInfoFilePath, cUserInfo.ObstacleInfoData);
    }

    #endregion

    #region Private

    private T LoadFile<T>(string inFilePath) where T : class
    {
        // A missing file is the normal first-run case and returns null without a log.
        if (string.IsNullOrEmpty(inFilePath) || File.Exists(inFilePath) == false)
        {
            return null;
        }

        try
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(inFilePath));
        }
        catch (Exception e)
        {
            Debug.LogWarning("cSaveDataManager: cannot read " + inFilePath + ": " + e.Message);
            return null;
        }
    }

    private void SaveFile(string inFilePath, object inData)
    {
        if (inData == null || string.IsNullOrEmpty(inFilePath))
        {
            return;
        }

        try
        {
            // Creates the folder if it is absent, then replaces the whole file with the freshly
            // serialized object.
            string directory = Path.GetDirectoryName(inFilePath);
            if (string.IsNullOrEmpty(directory) == false && Directory.Exists(directory) == false)
            {
                Directory.CreateDirectory(directory);
            }

            File.WriteAllText(inFilePath, JsonMapper.ToJson(inData));
        }
        catch (Exception e)
        {
            Debug.LogError("cSaveDataManager: cannot write " + inFilePath + ": " + e.Message);
        }
    }

    #endregion
}
