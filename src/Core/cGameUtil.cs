/// <summary>
/// Small helpers shared by the UIs.
/// </summary>
public static class cGameUtil
{
    #region Public

    /// <summary>
    /// Seconds as minutes and seconds, "mm:ss": 605 gives "10:05"; a negative value gives "00:00".
    /// </summary>
    public static void GetTimeToString_oms(int inSeconds, ref string outStr)
    {
        if (inSeconds < 0)
        {
            inSeconds = 0;
        }

        int minutes = inSeconds / 60;
        int seconds = inSeconds % 60;
        outStr = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    #endregion
}
