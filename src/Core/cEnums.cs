public enum eMAIN_STATE
{
    NONE = 0,
    LOGO,
    START_LOADING,
    LOBBY,
    INGAME,
    GAME_LOADING,
}

public enum eGAME_STATE
{
    NONE = 0,
    START,
    PLAY,
    RESULT,
    TUTORIAL,
    RESTART,
    MAX,
}

public enum eCHARACTER_STATE
{
    NONE = 0,
    IDLE,
    RUN,
    BRAKE,
    DIE,
    LEVEL_UP,
    CHARACTER_STATE_MAX,
}

public enum eCAMERA_STATE
{
    NONE = 0,
    INGAME_START,
    INGAME,
}

public enum eCHECK_POINT_STATE
{
    NONE = 0,
    IDLE,
    CLEAR,
}

public enum eUIKey
{
    NONE = 0,
    LOGO,
    LOADING,
    LOBBY,
    INGAME,
    STORY_LOADING,
    TUTORIAL,
    RESULT,
    SETTING,
    INDICATOR,
    COMMON_POPUP,
    COMMON_SELECT_POPUP,
}

public enum eUI_TYPE
{
    MAIN = 0,
    SUB,
}

public enum eAUDIO_SNAPSHOT_TYPE
{
    LOBBY = 0,
    PLAY,
}

/// <summary>
/// Values are the dispose info's MoveType: 1 and 2 for position obstacles, 3 and 4 for rotating
/// ones.
/// </summary>
public enum eOBSTACLE_MOVE_TYPE
{
    NONE = 0,
    POSITION_LEFT = 1,
    POSITION_RIGHT = 2,
    ROTATION_LEFT = 3,
    ROTATION_RIGHT = 4,
}

public enum eOBSTACLE_SYMMETRY_STATE
{
    NONE = 0,
    OPEN_WAIT,
    CLOSE,
    CLOSE_WAIT,
    OPEN,
}

/// <summary>
/// Score kinds; SetAddGameScore takes the int as the score to add.
/// </summary>
public static class GAME_SCORE_TYPE
{
    public const int OBSTACLE_CLEAR = 1;
}
