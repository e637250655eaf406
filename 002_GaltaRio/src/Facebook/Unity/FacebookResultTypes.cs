/*
 * Describes what Facebook calls hand back. Every result carries an error string, a parsed
 * dictionary, the raw text and a cancelled flag, and each specialised result interface adds one or
 * two typed values on top of that base. The two mobile handler interfaces mirror each other method
 * for method: one takes the raw string message and the other takes a ResultContainer. The Android
 * interface wraps static Java calls behind two CallStatic overloads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    /// <summary>
    /// Internal, so CallbackId is reachable only inside this assembly, while the result stays
    /// usable as a plain IResult.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public delegate void InitDelegate();

    public enum OGActionType
    {
        SEND = 0,
        ASKFOR = 1,
        TURN = 2,
    }

    public enum ShareDialogMode
    {
        /// <summary>
        /// AUTOMATIC is 0, so an unset ShareDialogMode field reads as AUTOMATIC.
        /// </summary>
        AUTOMATIC = 0,
        NATIVE = 1,
        WEB = 2,
        FEED = 3,
    }
}

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);
        void OnFetchDeferredAppLinkComplete(string message);
        void OnRefreshCurrentAccessTokenComplete(string message);
    }

    internal interface IMobileFacebookResultHandler : IFacebookResultHandler
    {
        void OnAppInviteComplete(ResultContainer resultContainer);
        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);
        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
    }
}

namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);
        void CallStatic(string methodName, params object[] args);
    }
}
