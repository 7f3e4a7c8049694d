// Stand-in for the Singular SDK: each event name is kept and printed.
using System.Collections.Generic;

/// <summary>
/// Singular attribution events.
/// </summary>
public static class SingularSDK
{
    public static readonly List<string> Events = new List<string>();

    static SingularSDK()
    {
        StandIn.Host.Resetting += () => Events.Clear();
    }

    public static void Event(string name)
    {
        Events.Add(name);
        StandIn.Host.Print("[Singular] event " + name);
    }
}
