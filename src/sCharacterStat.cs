/*
 * Value type holding a character's movement stats copied from its cCharacterData row: dash and
 * brake speeds, their maximums, and run and brake durations. Until Init is called, every getter
 * returns 0.
 */
using UnityEngine;

public struct sCharacterStat
{
    private float _dashSpeed;
    private float _maxDashSpeed;
    private float _brakeSpeed;
    private float _maxBrakeSpeed;
    private float _runTime;
    private float _brakeTime;

    public float RunTime { get { return _runTime;} }
    public float BrakeTime { get { return _brakeTime; } }

    /// <summary>
    /// Being a struct, Init changes only this copy; copies taken earlier keep their old values.
    /// </summary>
    public void Init(cCharacterData inCharacterExcelData)
    {
        _dashSpeed = inCharacterExcelData.dashSpeed;
        _maxDashSpeed = inCharacterExcelData.maxSpeed;
        _brakeSpeed = inCharacterExcelData.brakeSpeed;
        // maxBreak fills _maxBrakeSpeed and dashTime fills _runTime, so field names and source
        // names differ.
        _maxBrakeSpeed = inCharacterExcelData.maxBreak;
        _runTime = inCharacterExcelData.dashTime;
        _brakeTime = inCharacterExcelData.brakeTime;
    }

    public float GetDashSpeed()
    {
        return _dashSpeed;
    }

    public float GetMaxDashSpeed()
    {
        return _maxDashSpeed;
    }

    public float GetBrakeSpeed()
    {
        return _brakeSpeed;
    }

    public float GetMaxBrakeSpeed()
    {
        return _maxBrakeSpeed;
    }
}
