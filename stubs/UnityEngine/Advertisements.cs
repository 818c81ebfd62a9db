// Stand-in of Unity (UnityEngine): UnityEngine.Advertisements (no ads; placements ready only when a test says so). Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>IsReady is false unless Host.SetAdReady made the placement ready. Show "plays" the video and reports
    /// Finished (Failed when not ready) to the options' callback on a later frame.</summary>
    public static class Advertisement
    {
        static readonly HashSet<string> s_Ready = new HashSet<string>();
        static readonly List<(int frame, ShowOptions options, ShowResult result)> s_Pending = new List<(int, ShowOptions, ShowResult)>();

        static Advertisement()
        {
            Host.Updating += Deliver;
            Host.Resetting += () => { s_Ready.Clear(); s_Pending.Clear(); };
        }

        public static void Initialize(string gameId) { }

        public static bool IsReady(string placementId) => s_Ready.Contains(placementId ?? "");

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            s_Pending.Add((Time.frameCount, showOptions, result));
        }

        internal static void SetReady(string placementId, bool ready)
        {
            if (ready) s_Ready.Add(placementId ?? ""); else s_Ready.Remove(placementId ?? "");
        }

        static void Deliver()
        {
            if (s_Pending.Count == 0) return;
            var due = s_Pending.FindAll(x => x.frame < Time.frameCount);
            s_Pending.RemoveAll(x => x.frame < Time.frameCount);
            foreach (var (_, options, result) in due)
            {
                try { options?.resultCallback?.Invoke(result); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
