using UnityEngine;

/// <summary>
/// Game clock read by the game code: cMainManager steps it from Update and FixedUpdate, so every
/// reader in a frame sees the same scaled delta time.
/// </summary>
public static class cTime
{
    #region Nested

    /// <summary>
    /// Delta times of the current frame and of the current fixed step.
    /// </summary>
    public class cGameTime
    {
        private float _deltaTime;
        private float _fixedDeltaTime;

        public float DeltaTime { get { return _deltaTime; } }
        public float FixedDeltaTime { get { return _fixedDeltaTime; } }

        public void SetDeltaTime(float inDeltaTime)
        {
            _deltaTime = inDeltaTime;
        }

        public void SetFixedDeltaTime(float inFixedDeltaTime)
        {
            _fixedDeltaTime = inFixedDeltaTime;
        }
    }

    #endregion

    private static cGameTime _gameTime = new cGameTime();

    public static cGameTime GameTime { get { return _gameTime; } }

    #region Public

    public static void Initialize()
    {
        _gameTime = new cGameTime();
        _gameTime.SetFixedDeltaTime(Time.fixedDeltaTime);
    }

    /// <summary>
    /// Time.deltaTime is scaled, so game time stands still while timeScale is 0.
    /// </summary>
    public static void Update()
    {
        _gameTime.SetDeltaTime(Time.deltaTime);
    }

    public static void FixedUpdate()
    {
        _gameTime.SetFixedDeltaTime(Time.fixedDeltaTime);
    }

    #endregion
}
