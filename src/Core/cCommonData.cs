/// <summary>
/// Row of the common table (Data/CommonData): prices, reward, level limits, placement and coin
/// rates, and the maxima the lobby's stat bars are measured against.
/// </summary>
[System.Serializable]
public class cCommonData
{
    public int characterPrice;
    public float rewardBoxCooldownSec;
    public int rewardBoxValue;

    /// <summary>
    /// Highest level in the level table; levels past it use the maxOverRefPerLv* levels.
    /// </summary>
    public int maxLevel;
    public int maxOverRefPerLv3;
    public int maxOverRefPerLv6;
    public int maxOverRefPerLv10;

    public int obstaclePlacement;
    public float startSafeArea;
    public float endSafeArea;

    public float coin1Rate;
    public float coin2Rate;
    public float coin3Rate;
    public float coin4Rate;
    public float coin5Rate;
    public float maxCoinRate;
    public float minCoinRate;

    public float uiAccSpeedMax;
    public float uiMaxSpeedMax;
    public float uiBrakeSpeedMax;
}
