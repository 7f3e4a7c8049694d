/// <summary>
/// Row of the character table (Data/CharacterData): prefab name, movement values and the values the
/// lobby's stat bars show.
/// </summary>
[System.Serializable]
public class cCharacterData
{
    public int id;
    public string resourceName;

    public float dashSpeed;
    public float maxSpeed;
    public float brakeSpeed;

    /// <summary>
    /// Speed floor while braking.
    /// </summary>
    public float maxBreak;
    public float dashTime;
    public float brakeTime;

    public float uiAccSpeed;
    public float uiMaxSpeed;
    public float uiBrakeSpeed;
}
