/// <summary>
/// Row of the obstacle table (Data/ObstacleData): the group prefab under Obstacle/ and how the
/// obstacle moves (1 position, 2 rotation, 0 neither).
/// </summary>
[System.Serializable]
public class cObstacleData
{
    public int obstacleId;
    public string obstacleResourceName;
    public int obstacleMoveType;
}
