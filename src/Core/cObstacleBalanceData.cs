/// <summary>
/// Row of the obstacle balance table (Data/ObstacleBalanceData): for one obstacle and quality, the
/// pick weight and the ranges a placement draws its values from. Index starts at 1.
/// </summary>
[System.Serializable]
public class cObstacleBalanceData
{
    public int index;
    public int obstacleId;
    public int quality;
    public int pickRate;

    /// <summary>
    /// 0 picks 1 or 2 at random for each placement.
    /// </summary>
    public int moveType;
    public int groupCount;

    public float groupDelayTimeMin;
    public float groupDelayTimeMax;
    public float generateDelayTimeMin;
    public float generateDelayTimeMax;
    public float intervalMin;
    public float intervalMax;
    public float intervalBackward;
    public float sizeMin;
    public float sizeMax;
    public float speed1Min;
    public float speed1Max;
    public float speed2Min;
    public float speed2Max;
    public float startDistanceMin;
    public float startDistanceMax;
    public float endDistanceMin;
    public float endDistanceMax;
    public float openHoldingMin;
    public float openHoldingMax;
    public float closeHoldingMin;
    public float closeHoldingMax;
}
