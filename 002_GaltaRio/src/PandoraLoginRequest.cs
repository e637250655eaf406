/*
 * Sends a login POST to a configured HTTP or HTTPS endpoint and turns the JSON reply into a result
 * object passed to the caller's callback. Login first checks the URL with ConvertToURI. If the URL
 * is rejected, it reports an error to the callback and sends nothing. Otherwise it builds a
 * BestHTTP request carrying the user agent, game ID and session ticket. When the request
 * completes, the response text goes to OnRequestCallback, or an empty string if there was no
 * response. OnRequestCallback parses the status, the player ID and any bonus amounts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Services;

[System.Serializable]
public class PandoraLoginRequest
{
    /// <summary>
    /// Private fields are marked SerializeField so Unity serializes them with the object. Each
    /// defaults to an empty string, and ConvertToURI rejects an empty URL.
    /// </summary>
    [SerializeField]
    private string m_URL = string.Empty;
    [SerializeField]
    private string m_UserAgent = string.Empty;
    [SerializeField]
    private string m_GameID = string.Empty;
    [SerializeField]
    private string m_SessionTicket = string.Empty;

    public string URL
    {
        get { return m_URL; }
        set { m_URL = value; }
    }

    public string UserAgent
    {
        get { return m_UserAgent; }
        set { m_UserAgent = value; }
    }

    public string GameID
    {
        get { return m_GameID; }
        set { m_GameID = value; }
    }

    public string SessionTicket
    {
        get { return m_SessionTicket; }
        set { m_SessionTicket = value; }
    }

    [Serializable]
    public class PandoraResult
    {
        public enum ResultStatus
        {
            ok,
            error
        }

        /// <summary>
        /// ResultStatus defaults to ok, its first member, so OnRequestCallback sets Status
        /// explicitly on each path instead of relying on the default.
        /// </summary>
        public ResultStatus Status { get; set; }
        public string ResultDescription { get; set; }
        public string PlayerID { get; set; }
        /// <summary>
        /// Each bonus field stays 0 when the reply omits the matching bonus section.
        /// </summary>
        public long BonusFBLoginAmount { get; set; }
        public long BonusRateUsAmount { get; set; }
        public long BonusDailyAmount { get; set; }
        public int BonusDailyStreak { get; set; }
        public long BonusReferrer { get; set; }
        public long BonusReferred { get; set; }
    }

    public static System.Uri ConvertToURI(string uri)
    {
        if (!System.Uri.IsWellFormedUriString(uri, UriKind.Absolute))
        {
            return null;
        }
        System.Uri result;
        if (!System.Uri.TryCreate(uri, UriKind.Absolute, out result))
        {
            return null;
        }
        if ((result.Scheme == System.Uri.UriSchemeHttp) || (result.Scheme == System.Uri.UriSchemeHttps))
        {
            return result;
        }

        return null;
    }

    public static void Login(PandoraLoginRequest a_loginRequest, System.Action<PandoraResult> a_callback)
    {
        System.Uri requestURI = ConvertToURI(a_loginRequest.URL);
        // An unusable URL reports an error to the callback at once, before any request is created,
        // with no description or player ID set.
        if (requestURI == null)
        {
            PandoraResult errorResult = new PandoraResult();
            errorResult.Status = PandoraResult.ResultStatus.error;
            a_callback(errorResult);
            return;
        }

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(requestURI, BestHTTP.HTTPMethods.Post, 
            (BestHTTP.HTTPRequest a_request, BestHTTP.HTTPResponse a_response) =>
        {
            // A null response means no reply arrived. The request exception is logged and an empty
            // string is passed on, which OnRequestCallback turns into an error result.
            if (a_response == null)
            {
                Debug.LogError("BESTHTTP: " + a_request.Uri + ": " + a_request.Exception);
            }
            OnRequestCallback((a_response != null ? a_response.DataAsText : string.Empty), a_callback);
        });
        request.AddHeader("Accept-Encoding", "gzip");
        request.AddHeader("Content-Type", "application/json");
        request.AddHeader("User-Agent", a_loginRequest.UserAgent);
        // The game ID and session ticket travel as request fields, not as headers.
        request.AddField("game_id", a_loginRequest.GameID);
        request.AddField("session_ticket", a_loginRequest.SessionTicket);
        // DownloadManager decides from the raw URL string whether the alternate SSL implementation
        // is used.
        request.UseAlternateSSL = DownloadManager.ShouldThisURLRequestUseAlternateSSL(a_loginRequest.URL);
        request.Send();
    }

    private static void OnRequestCallback(string a_data, System.Action<PandoraResult> a_callback)
    {
        PandoraResult result = new PandoraResult();

        if (!string.IsNullOrEmpty(a_data))
        {
            // The root of the JSON reply is expected to be an object, read here as a string-keyed
            // dictionary.
            var reply = (IDictionary<string, object>)GaltaRio.ToolBox.Utilities.Json.Deserialize(a_data);
            if (reply != null)
            {
                result.Status = PandoraResult.ResultStatus.error;
                // Only an exact, case-sensitive "ok" value counts as success. Any other value, or
                // a missing key, leaves the error status set just above.
                if (reply.ContainsKey("status") && string.Equals("ok", reply["status"].ToString()))
                {
                    result.Status = PandoraResult.ResultStatus.ok;
                    result.ResultDescription = reply["status_desc"].ToString();
                    result.PlayerID = reply["player_id"].ToString();

                    // The bonus section and each entry in it are optional, and any that are absent
                    // leave their fields at 0.
                    var bonusesInfo = reply.ContainsKey("bonus") ? (IDictionary<string, object>)reply["bonus"] : null;
                    if (bonusesInfo != null)
                    {
                        if (bonusesInfo.ContainsKey("fb_login"))
                        {
                            var fbBonus = (IDictionary<string, object>)bonusesInfo["fb_login"];
                            result.BonusFBLoginAmount = (long)fbBonus["amount"];
                        }
                        if (bonusesInfo.ContainsKey("rate_us"))
                        {
                            var rateUsBonus = (IDictionary<string, object>)bonusesInfo["rate_us"];
                            result.BonusRateUsAmount = (long)rateUsBonus["amount"];
                        }
                        if (bonusesInfo.ContainsKey("daily"))
                        {
                            var dailyBonus = (IDictionary<string, object>)bonusesInfo["daily"];
                            result.BonusDailyAmount = (long)dailyBonus["amount"];
                            // The amounts are read as boxed long values, and unboxing must name
                            // the exact boxed type. So the streak is unboxed to long first and
                            // then narrowed to int.
                            result.BonusDailyStreak = (int)((long)dailyBonus["streak"]);
                        }
                        if (bonusesInfo.ContainsKey("referrals"))
                        {
                            var referralBonuses = (IDictionary<string, object>)bonusesInfo["referrals"];
                            object val = 0;
                            // Each referral key is read with TryGetValue so that either one can be
                            // missing on its own.
                            if (referralBonuses.TryGetValue("referred", out val))
                            {
                                result.BonusReferred = (long)val;
                            }
                            if (referralBonuses.TryGetValue("referrer", out val))
                            {
                                result.BonusReferrer = (long)val;
                            }
                        }
                    }
                }
            }
            else
            {
                result.Status = PandoraResult.ResultStatus.error;
            }
        }
        else
        {
            result.Status = PandoraResult.ResultStatus.error;
        }

        // The callback runs on every path through this method, with Status set to error unless the
        // reply said ok.
        a_callback(result);
    }
}
