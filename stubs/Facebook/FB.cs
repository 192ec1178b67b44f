// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no one is signed in, so no dialog is shown;
// FB records (and logs) the app requests asked of it.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IAppRequestResult { }
    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        /// <summary>The messages of the app requests asked for, in order (stand-in record).</summary>
        public static readonly List<string> AppRequests = new List<string>();

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequests.Add(message);
            UnityEngine.Debug.Log("FB.AppRequest \"" + message + "\" (" + title + ")");
        }
    }
}
