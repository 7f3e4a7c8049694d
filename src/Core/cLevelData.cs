/// <summary>
/// Row of the level table (Data/LevelData): how many obstacles of quality 1, 2 and 3 a level has.
/// </summary>
[System.Serializable]
public class cLevelData
{
    public int level;
    public int[] qualityCountArray;
}
