/// <summary>
/// Row of the camera table (Data/CameraData): one camera preset.
/// </summary>
[System.Serializable]
public class cCameraData
{
    public int id;
    public float targetForwardOffset;
    public float cameraDistance;
    public float cameraVerticalAngle;
    public float cameraHorizentalAngle;
}
