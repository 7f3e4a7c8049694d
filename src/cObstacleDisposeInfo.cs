/*
 * Holds one randomized obstacle layout. SetData copies fixed values from a cObstacleBalanceData
 * row and draws each ranged value with Random.Range between its min and max. It then derives
 * MoveType from the row's move type and the obstacle's own move type, read from cExcelDataManager.
 * The fields are public and serializable, and cWebPacketHandler reports them in its custom log.
 */
using UnityEngine;

[System.Serializable]
public class cObstacleDisposeInfo
{
    public int Index;
    public int GroupCount;
    public float GroupDelayTime;
    public float GenerateDelayTime;
    public float Interval;
    public float IntervalBackward;
    public float Size;
    public float Speed_1;
    public float Speed_2;
    public float StartDistance;
    public float EndDistance;
    public float OpenHolding;
    public float CloseHolding;
    public int MoveType;

    public void SetData(cObstacleBalanceData inObstacleBalanceData)
    {
        Index = inObstacleBalanceData.index;
        GroupCount = inObstacleBalanceData.groupCount;
        // Float Random.Range includes both ends, so an equal min and max fix the value.
        GroupDelayTime = Random.Range(inObstacleBalanceData.groupDelayTimeMin, inObstacleBalanceData.groupDelayTimeMax);
        GenerateDelayTime = Random.Range(inObstacleBalanceData.generateDelayTimeMin, inObstacleBalanceData.generateDelayTimeMax);
        Interval = Random.Range(inObstacleBalanceData.intervalMin, inObstacleBalanceData.intervalMax);
        IntervalBackward = inObstacleBalanceData.intervalBackward;
        Size = Random.Range(inObstacleBalanceData.sizeMin, inObstacleBalanceData.sizeMax);
        Speed_1 = Random.Range(inObstacleBalanceData.speed1Min, inObstacleBalanceData.speed1Max);
        Speed_2 = Random.Range(inObstacleBalanceData.speed2Min, inObstacleBalanceData.speed2Max);
        StartDistance = Random.Range(inObstacleBalanceData.startDistanceMin, inObstacleBalanceData.startDistanceMax);
        EndDistance = Random.Range(inObstacleBalanceData.endDistanceMin, inObstacleBalanceData.endDistanceMax);
        OpenHolding = Random.Range(inObstacleBalanceData.openHoldingMin, inObstacleBalanceData.openHoldingMax);
        CloseHolding = Random.Range(inObstacleBalanceData.closeHoldingMin, inObstacleBalanceData.closeHoldingMax);

        cObstacleData _data = cExcelDataManager.GetObstacleData(inObstacleBalanceData.obstacleId);
        int _moveType = inObstacleBalanceData.moveType;

        // A row move type of 0 means pick one at random: integer Random.Range excludes the upper
        // bound, so this yields 1 or 2.
        if (_moveType == 0)
        {
            _moveType = Random.Range(1, 3);
        }

        // Obstacle move type 1 keeps 1 or 2 as is, while type 2 maps 1 to 4 and 2 to 3. Any other
        // combination leaves MoveType unchanged.
        if (_data.obstacleMoveType == 1)
        {
            if(_moveType == 1)
            {
                MoveType = 1;
            }
            else if(_moveType == 2)
            {
                MoveType = 2;
            }
        }
        else if(_data.obstacleMoveType == 2)
        {
            if(_moveType == 1)
            {
                MoveType = 4;
            }
            else if(_moveType == 2)
            {
                MoveType = 3;
            }
        }
    }
}
