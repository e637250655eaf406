/*
 * Drives login through AccountManager. Awake runs the global initializer, Start tries the last
 * saved login, and the public methods log in as guest or through Facebook, or log out. Every
 * outcome goes through setStatus, which sets the label and enables either the two login buttons or
 * the logout button.
 */
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox.Framework;
using GaltaRio.ToolBox.Services;
using UnityEngine;
using UnityEngine.UI;

public class LoginTest : MonoBehaviour
{

    public Button m_FBLogin;
    public Button m_GuestLogin;
    public Button m_Logout;
    public Text m_Label;
	// Use this for initialization
    void Awake()
    {
        // This runs in Awake so the initialization comes before the AccountManager calls made from
        // Start.
        GaltaRio.Initializer.begin();
    }
	void Start ()
	{
        m_Label.text = "STATUS: Atempting last saved login";
	    AccountManager.Instance.AtemptLastSavedLogin((bool a_bResult, PlayFabManager.AccountType a_AccountType) => { setStatus(a_bResult, a_AccountType); });
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void TestGuestLogin()
	{
        PerformLogin(PlayFabManager.AccountType.GUEST);
	}

	public void TestFBLogin()
	{
        PerformLogin(PlayFabManager.AccountType.FACEBOOK);
	}

    public void PerformLogin(PlayFabManager.AccountType a_AccountType)
    {
        AccountManager.Instance.Login(a_AccountType, (bool a_bResult,PlayFabManager.AccountType a_Account ) => { setStatus(a_bResult,a_Account); });
    }

	public void TestLogout()
	{
	    AccountManager.Instance.Logout();
        // The status is reset straight after Logout, without waiting for any result.
        setStatus(false);
	}

    /// <summary>
    /// On success, the account type is also stored in GameSettings.LastLoginType. On failure the
    /// type argument is ignored, so logout can call this without one.
    /// </summary>
    private void setStatus(bool a_bResult, PlayFabManager.AccountType a_AccountType = PlayFabManager.AccountType.UNKNOWN)
    {
        if (a_bResult)
        {
            m_Label.text = "STATUS: Loged In as " + a_AccountType;
            m_FBLogin.interactable = false;
            m_GuestLogin.interactable = false;
            m_Logout.interactable = true;

            GaltaRio.TexasHoldem.THGame.GameSettings.LastLoginType = a_AccountType;
        }
        else
        {
            m_Label.text = "STATUS: Loged Off";
            m_FBLogin.interactable = true;
            m_GuestLogin.interactable = true;
            m_Logout.interactable = false;
        }
    }

}
