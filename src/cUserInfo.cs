/*
 * Defines the saved player profile and obstacle data and exposes one static instance of each
 * through cUserInfo. The profile keeps coins, levels, owned characters and settings, with helpers
 * that clamp coin spending at zero, ignore duplicate characters and read settings as on or off
 * flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[System.Serializable]
public class cUserInfoData
{
    public int SelectCharacterID = 1;
    public List<int> CharacterList;
    public int Coin = 400;
    public int PlayLevel = 1;
    public int BestLevel = 1;
    public float SoundValue = 1.0f;
    public int IsVibrationValue = 1;
    public int BestScore;
    public float BestDistance;
    public double RewardTimeBinary;
    public int IsTutorial;
    public int ToDayLevel = 1;

    /// <summary>
    /// Field initializers run before this body, so CharacterList is still null here and a new
    /// profile starts owning character 1, its default selection.
    /// </summary>
    public cUserInfoData()
    {
        if (CharacterList == null)
        {
            CharacterList = new List<int>();
            CharacterList.Add(SelectCharacterID);
        }
    }

    public void SetSubCoin(int inCoin)
    {
        Coin -= inCoin;

        // Spending more than is owned clamps to zero: 100 coins minus 150 leaves 0.
        if (Coin < 0)
        {
            Coin = 0;
        }
    }

    public void SetAddCoin(int inCoin)
    {
        Coin += inCoin;
    }

    public bool IsHaveCharacter(int inCharacterID)
    {
        for(var i =0; i< CharacterList.Count; ++i)
        {
            if(CharacterList[i] == inCharacterID)
            {
                return true;
            }
        }

        return false;
    }

    public void AddCharacter(int inCharacterID)
    {
        // Adding an ID already owned changes nothing.
        if(CharacterList.Contains(inCharacterID))
        {
            return;
        }

        CharacterList.Add(inCharacterID);
    }

    public bool IsSound()
    {
        // Sound counts as on only at exactly 1.0, so a value such as 0.5 reads as off.
        if (SoundValue == 1.0f)
            return true;

        return false;
    }

    public bool IsVibration()
    {
        // Any value other than 1 reads as off.
        if(IsVibrationValue == 1)
        {
            return true;
        }

        return false;
    }
}

[System.Serializable]
public class cObstacleInfoData
{
    public int Lelvel;
    public List<cObstacleDisposeInfo> ObstacleDataList;

    /// <summary>
    /// A new instance always has a list to add obstacle entries to.
    /// </summary>
    public cObstacleInfoData()
    {
        if(ObstacleDataList == null)
        {
            ObstacleDataList = new List<cObstacleDisposeInfo>();
        }
    }
}

public static class cUserInfo
{
    public static cUserInfoData UserInfoData = new cUserInfoData();
    public static cObstacleInfoData ObstacleInfoData = new cObstacleInfoData();
}
