// Stand-ins for the outside libraries that no registry serves, written from the scripts' calls only:
// TextMesh Pro (TMPro), DOTween (DG.Tweening) and the Unity Ads service (UnityEngine.Advertisements).
// The ad service is not rebuilt: no ad is ever ready or finished unless a test's own call says so.
using System;

namespace TMPro
{
    public class TMP_InputField : UnityEngine.MonoBehaviour { }
}

namespace DG.Tweening
{
    /// <summary>Only what the scripts' using lines need.</summary>
    public static class DOTween { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
    public static class Advertisement
    {
        static bool ready;
        static Action<ShowResult> pending;
        public static void Initialize(string gameId, bool testMode) { }
        public static bool IsReady(string placementId) => ready;
        public static void Show(string placementId, ShowOptions options) => pending = options.resultCallback;
        public static class Banner
        {
            public static void Show(string placementId) { }
        }
        /// <summary>A test's own call: an ad is loaded and may be shown.</summary>
        public static void SetReady(bool value) => ready = value;
        /// <summary>A test's own call: the ad on screen ends with this result.</summary>
        public static void Finish(ShowResult result)
        {
            var callback = pending;
            pending = null;
            callback?.Invoke(result);
        }
        internal static void Reset() { ready = false; pending = null; }
    }
}
