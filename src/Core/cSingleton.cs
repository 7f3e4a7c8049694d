/// <summary>
/// Plain singleton: the one instance is made on first use of Instance.
/// </summary>
public class cSingleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }
}
