// Stand-in of Unity (UnityEngine): Time, simulated (advanced only by the host's frame pump). Not Unity's code; written from the game's calls.
namespace UnityEngine;

/// <summary>Simulated clock: Host.Step advances it by Host.FrameTime per frame, so runs are repeatable.</summary>
public static class Time
{
    internal static double s_Time, s_Unscaled, s_Realtime;
    static float s_Scale = 1f;

    public static float time => (float)s_Time;
    public static double timeAsDouble => s_Time;
    public static float unscaledTime => (float)s_Unscaled;
    public static float realtimeSinceStartup => (float)s_Realtime;
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale
    {
        get => s_Scale;
        set { if (value < 0) Debug.LogError("Time.timeScale can't be negative"); else s_Scale = value; }
    }

    internal static void Advance(float frame)
    {
        frameCount++;
        unscaledDeltaTime = frame;
        deltaTime = frame * s_Scale;
        s_Time += (double)frame * s_Scale;
        s_Unscaled += frame;
        s_Realtime += frame;
    }

    internal static void Reset()
    {
        s_Time = s_Unscaled = s_Realtime = 0;
        s_Scale = 1f;
        deltaTime = unscaledDeltaTime = 0;
        frameCount = 0;
    }
}
