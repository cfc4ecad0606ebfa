// Stand-in for the Facebook SDK for Unity (a sign-in and sharing service): init, login and share succeed at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    public static class FB
    {
        static HideUnityDelegate onHide;
        static FB() { Host.Cleared += () => { IsInitialized = false; IsLoggedIn = false; onHide = null; }; }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onHide = onHideUnity;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        /// <summary>
        /// Logs in at once and reports success with no dialog, unlike the Facebook SDK, where the
        /// user may cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            onHide?.Invoke(false);
            IsLoggedIn = true;
            onHide?.Invoke(true);
            callback?.Invoke(new Result());
        }

        /// <summary>
        /// Only writes the link to the log, unlike the Facebook SDK, which opens a share dialog.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            onHide?.Invoke(false);
            Debug.Log("Shared link: " + contentURL + " | " + contentTitle + " | " + contentDescription);
            onHide?.Invoke(true);
            callback?.Invoke(new Result());
        }

        class Result : ILoginResult, IShareResult
        {
            public string Error { get { return null; } }
            public bool Cancelled { get { return false; } }
            public string PostId { get { return null; } }
        }
    }
}
