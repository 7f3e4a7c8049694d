/*
 * Holds the lobby and in-game lights assigned in the Inspector and switches each on or off
 * independently of the other.
 */
using UnityEngine;

public class cLightManager : cMonoSingleton<cLightManager>
{
    [Space(5)]
    [Header("--- Property ---")]
    [SerializeField]
    private Light _lobbyLight;
    [SerializeField]
    private Light _inGameLight;

    public void EnableLobbyLight(bool inEnable)
    {
        _lobbyLight.enabled = inEnable;
    }

    public void EnableInGameLight(bool inEnable)
    {
        _inGameLight.enabled = inEnable;
    }
}
