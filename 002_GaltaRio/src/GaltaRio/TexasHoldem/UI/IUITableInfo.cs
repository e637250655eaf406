
/*
 * Table info panel contract that shows or hides itself and can fill in the heading, message,
 * speed, stake, buy-in and game mode, or update only the message.
 */
namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Comfirm Speed For Stake
    /// </summary>
    public interface IUITableInfo
    {
        void SetVisible(bool a_bShowFlag);
        void setTableInfo(string m_strHeading, string m_strMessage, string a_strGameSpeed
                        , string a_strStakeText, string a_strBuyInText, THGame.GameModes a_GameType);
        void setTableInfoMessage(string m_strMessage);
    }
}
