/*
 * Gives each running instance one of twenty fixed user names, logs into PlayFab with it, and
 * creates or joins a Texas hold'em table through PhotonClient. Awake picks the first name not yet
 * listed in a shared file under persistentDataPath, reading and rewriting that file inside a lock.
 * OnApplicationQuit removes the name again. The client is initialised in Awake, registered with
 * this object as its listener, and given a Service call every frame. Of the listener callbacks,
 * only the connection-status ones and the game-list one have bodies. Buttons toggle the connection
 * and send call, raise, check and fold actions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;
using Photon.PokerParty.Data;
using GaltaRio.PokerParty;
using PlayFab;
using PlayFab.ClientModels;

public class Main : MonoBehaviour, IPhotonClientListener
{
    public Text m_buttonConnectText;
    public string m_serverIP;

    /// <summary>
    /// Stored on a successful login so that onGameListRetrievalAttempt can reuse the PlayFab id and
    /// session ticket.
    /// </summary>
    private LoginResult loginResult;
    private static ErrorCallback loginErrorCallback;

    #region Variables

    private PhotonClient _client = new PhotonClient();

    /// <summary>
    /// Passed to createHoldEmTable after login; the game-list path passes a literal 1 in that
    /// position instead.
    /// </summary>
    public int m_cityID = 1;
    /// <summary>
    /// Stays -1 when Awake finds no free name, which blocks login in onButtonConnect and skips
    /// removal on quit.
    /// </summary>
    int m_currentUserIndex = -1;
    /// <summary>
    /// The order must match the custom id built in onButtonConnect, "poker-cradle-user-" plus
    /// (index + 1) as three digits; for example, index 4 gives "poker-cradle-user-005", which is
    /// kUserList[4].
    /// </summary>
    static readonly string[] kUserList = new string[]
    {
        "poker-cradle-user-001",
        "poker-cradle-user-002",
        "poker-cradle-user-003",
        "poker-cradle-user-004",
        "poker-cradle-user-005",
        "poker-cradle-user-006",
        "poker-cradle-user-007",
        "poker-cradle-user-008",
        "poker-cradle-user-009",
        "poker-cradle-user-010",
        "poker-cradle-user-011",
        "poker-cradle-user-012",
        "poker-cradle-user-013",
        "poker-cradle-user-014",
        "poker-cradle-user-015",
        "poker-cradle-user-016",
        "poker-cradle-user-017",
        "poker-cradle-user-018",
        "poker-cradle-user-019",
        "poker-cradle-user-020",
    };
    /// <summary>
    /// Holds one allocated user name per line and is shared by every instance using the same
    /// persistentDataPath.
    /// </summary>
    static readonly string kAllocatedUsersFile = "allocated_users";

    #endregion

    #region IPhotonClientListener implementation

    /// <summary>
    /// The connect button's label tracks the state: "Disconnect" on OK, otherwise the code is
    /// logged and the label returns to "Connect".
    /// </summary>
    void IPhotonClientListener.onGameConnectionAttempt(PhotonClientStatusCode aCode)
    {
        if (aCode == PhotonClientStatusCode.OK)
        {
            m_buttonConnectText.text = "Disconnect";
        }
        else
        {
            Debug.LogError("Main: onGameConnectionAttempt => " + aCode.ToString());
            m_buttonConnectText.text = "Connect";
        }
    }

    void IPhotonClientListener.onGameDisconnectionAttempt(PhotonClientStatusCode aCode)
    {
        m_buttonConnectText.text = "Connect";
    }

    void IPhotonClientListener.onGameConnectionAborted(PhotonClientStatusCode aCode)
    {
        Debug.LogError("Main: onGameConnectionAborted => " + aCode.ToString());

        m_buttonConnectText.text = "Connect";
    }

    void IPhotonClientListener.onPlayerJoined(PhotonPlayer aPlayer)
    {
    }

    void IPhotonClientListener.onPlayerLeft(PhotonPlayer aPlayer)
    {
    }

    void IPhotonClientListener.onPlayerTurn(PhotonPlayer aPlayer, long aCallAmount, long aMaxRaiseAmount, bool aCheckAvailable)
    {
    }

    void IPhotonClientListener.onPlayerAction(PhotonPlayer aPlayer, PlayerActionInfo aActionInfo)
    {
    }

    void IPhotonClientListener.onTableStatusUpdated()
    {
    }

    void IPhotonClientListener.onTableStateChanged(TableState aPrevState, TableState aNewState)
    {
    }

    void IPhotonClientListener.onTableVictory(TableVictoryType aVictoryType, List<TableVictoryInfo> aVictoryInfoList)
    {
    }

    void IPhotonClientListener.onDealerSpeak(string aMessage)
    {
    }

    void IPhotonClientListener.onPlayerXPIncreased(PhotonPlayer aPlayer, int aXP)
    {
    }

    void IPhotonClientListener.onPlayerLevelIncreased(PhotonPlayer aPlayer, int aNewLevel)
    {
    }

    void IPhotonClientListener.onPlayerTitleChanged(PhotonPlayer aPlayer, string aNewTitle)
    {
    }

    /// <summary>
    /// Takes the first table met while enumerating the cached lists and ignores aCode and aType.
    /// The inner loop keeps running, but only the first assignment sticks. With no tables at all, a
    /// new table is created using the same fixed settings as onButtonConnect.
    /// </summary>
    void IPhotonClientListener.onGameListRetrievalAttempt(PhotonClientStatusCode aCode, GameType aType)
    {
        Dictionary<GameType, List<TableInfo>> gameList = _client.CachedGameList;

        TableInfo tableToConnectInfo = null;

        foreach (KeyValuePair<GameType, List<TableInfo>> item in gameList)
        {
            GameType currentType = item.Key;
            List<TableInfo> currentTableList = item.Value;

            //Iterate through the tables list
            foreach (TableInfo currentTableInfo in currentTableList)
            {
                //Take the first table found
                if (tableToConnectInfo == null)
                {
                    tableToConnectInfo = currentTableInfo;
                }
            }
        }

        //Connect
        if (tableToConnectInfo != null)
        {
            _client.connectToNamedTable(
                m_serverIP,
				loginResult.PlayFabId,
                loginResult.SessionTicket,
                1000,
                true,
                tableToConnectInfo.m_id,
                string.Empty
            );
        }
        else
        {
            //Create a new Holdem Table
            _client.createHoldEmTable(
                m_serverIP,
				loginResult.PlayFabId,
                loginResult.SessionTicket,
                1,
                TimerType.Normal,
                9,
                0,
                0,
                1000000,
                10000,
                10,
                20
            );
        }
    }

    void IPhotonClientListener.onPlayerKicked(PhotonPlayer aPlayer, KickReason aReason)
    {
    }

    void IPhotonClientListener.onPlayerBuyIn(PhotonPlayer aPlayer, long aAmount)
    {
    }

    #endregion

    #region Mono

    void Awake()
    {
        //Seeding the random number generator with epoch seconds
        TimeSpan span = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1));
        // Seeds Unity's generator with seconds since 1970, cast to int.
        UnityEngine.Random.seed = (int)span.TotalSeconds;

        //Locking
        using (CrossProcessLockFactory.CreateCrossProcessLock())
        {
            //Loading the users list from persistence
            string allocatedUsersPath = Path.Combine(Application.persistentDataPath, kAllocatedUsersFile);
            List<string> userNameList = new List<string>();
            // A missing file means no names are taken, so the first instance gets index 0.
            if (File.Exists(allocatedUsersPath))
            {
                using (StreamReader sr = new StreamReader(allocatedUsersPath))
                {
                    while (!sr.EndOfStream)
                    {
                        userNameList.Add(sr.ReadLine());
                    }
                }
            }

            //Finding index and allocating
            for (int userIndex = 0; userIndex < kUserList.Length; userIndex++)
            {
                string userName = kUserList[userIndex];
                // If the file lists 001 and 002, index 2 is chosen, "poker-cradle-user-003" is
                // appended and the file is rewritten. If all twenty are listed, the loop ends with
                // the index still -1 and the file untouched.
                if (!userNameList.Contains(userName))
                {
                    m_currentUserIndex = userIndex;
                    userNameList.Add(userName);
                    // Written before leaving the lock's using block, so the read, the choice and
                    // the write happen together under the lock.
                    File.WriteAllLines(allocatedUsersPath, userNameList.ToArray());
                    break;
                }
            }
        }

        //Initialize the PhotonClient
        _client.initialize();
        // Set after initialize; the callbacks above are delivered through this field.
        _client.m_listener = this;

        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Called every frame; the client is given no other per-frame call.
        _client.Service();
    }

    void OnApplicationQuit()
    {
        // The client is shut down before the name is released.
        _client.shutdown();

        //Locking
        using (CrossProcessLockFactory.CreateCrossProcessLock())
        {
            //Loading the users list from persistence
            string allocatedUsersPath = Path.Combine(Application.persistentDataPath, kAllocatedUsersFile);
            List<string> userNameList = new List<string>();
            if (File.Exists(allocatedUsersPath))
            {
                using (StreamReader sr = new StreamReader(allocatedUsersPath))
                {
                    while (!sr.EndOfStream)
                    {
                        userNameList.Add(sr.ReadLine());
                    }
                }
            }

            //Unallocating
            if (m_currentUserIndex >= 0)
            {
                // Removes the first matching line only; if the name is already gone, nothing
                // changes.
                userNameList.Remove(kUserList[m_currentUserIndex]);
            }
            // Rewritten even when no name was allocated, in which case the content is unchanged.
            File.WriteAllLines(allocatedUsersPath, userNameList.ToArray());
        }
    }

    #endregion

    #region Buttons

    public void onButtonConnect()
    {
        // A single button toggles the state: disconnect when connected, otherwise log in and
        // create a table.
        if (_client.IsConnectedAndReady)
        {
            _client.disconnectFromTable();
        }
        else
        {
            if (m_currentUserIndex >= 0)
            {
                // CreateAccount makes PlayFab register the custom id on first use; the id is
                // rebuilt from the index, so it equals kUserList[m_currentUserIndex].
                var request = new LoginWithCustomIDRequest
                {
                    CreateAccount = true,
                    CustomId = "poker-cradle-user-" + (m_currentUserIndex + 1).ToString("D3")
                };
                PlayFabClientAPI.LoginWithCustomID(request, (result) =>
                {
                    loginResult = result;
                    // After login this path always creates a new table rather than looking for an
                    // existing one.
                    _client.createHoldEmTable(
                        m_serverIP,
                        result.PlayFabId,
                        result.SessionTicket,
                        m_cityID,
                        TimerType.Normal,
                        9,
                        0,
                        0,
                        1000000,
                        10000,
                        10,
                        20
                    );

                }, (error) =>
                {
                    Debug.LogError("Main: PlayFab: Login: " + error.Error.ToString() + " => " + error.ErrorMessage);
                }
                , null);
            }
            else
            {
                Debug.LogError("Main: Cannot proceed as no free user found!");
            }
        }
    }

    public void onButtonCall()
    {
        _client.actionCall();
    }

    public void onButtonRaise()
    {
        // Always raises by a fixed 1000.
        _client.actionRaise(1000);
    }

    public void onButtonCheck()
    {
        _client.actionCheck();
    }

    public void onButtonFold()
    {
        _client.actionFold();
    }

    #endregion
}
