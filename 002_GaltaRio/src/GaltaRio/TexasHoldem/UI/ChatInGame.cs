/*
 * Implements an in-game chat panel with preset message buttons and a scrolling log split into two
 * categories: chat and game actions. Buttons and log rows come from pools keyed by the panel's
 * instance ID. A ChatButton passes clicks back to its panel, which hands the button's ID to
 * OnChatPresetButtonClickedCallback. Entries are stored per category and trimmed to the newest
 * 100. Only the selected category is drawn, reusing the rendered rows and pulling more from the
 * pool when needed. Init runs lazily from the add, clear, show-chat and hide paths and creates
 * both category lists.
 */
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    public class ChatButton : THButton
    {
        
        public bool IsInited { get; set; }
        public string ID { get; set; }
        public ChatPanel ChatPanel { get; set; }

        public void OnClick()
        {
            if (ChatPanel != null)
            {
                // A button not yet set up by a panel has no ChatPanel, so its click does nothing.
                ChatPanel.OnChatPresetButtonClicked(this);
            }
        }
    }

    public class ChatPanel : UIElement
    {
        [SerializeField]
        private ChatButton m_buttonPrefab;

        [SerializeField]
        private RectTransform m_chatButtonParent;

        [SerializeField]
        private LogItem m_logItemPrefab;

        [SerializeField]
        private RectTransform m_logItemParent;

        [SerializeField]
        private ScrollRect m_logItemScrollRect;

        [SerializeField]
        private GameObject m_chatPresetsParent;

        [SerializeField]
        private GameObject m_chatHistoryParent;

        const int MAX_ENTRIES = 100;

        string CurrentCatagory = GAME_CHAT;
        const string GAME_CHAT = "CHAT";
        const string GAME_ACTION = "GAME_ACTION";

        Dictionary<string, List<LogItemData>> _dictLogItems = new Dictionary<string, List<LogItemData>>();

        List<LogItem> m_lstRenderingEntries = new List<LogItem>();

        private EntryExitEffectExecuter m_EntryExitEffectExecuter;
        bool IsInited { get; set; }
        void Init()
        {
            IsInited = true;
            // Pools are keyed by this panel's instance ID, so each ChatPanel has its own buttons
            // and rows.
            UnityObjectPooler<ChatButton, int>.SetBaseObject(GetInstanceID(), m_buttonPrefab);
            UnityObjectPooler<LogItem, int>.SetBaseObject(GetInstanceID(), m_logItemPrefab);

            // Stays null when no such child exists; the fade methods then do nothing.
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);

            _dictLogItems[GAME_CHAT] = new List<LogItemData>();
            _dictLogItems[GAME_ACTION] = new List<LogItemData>();
        }
        public void AddChatButton(string a_id, string a_text, bool a_bLocalize = false)
        {
            ChatButton button = GetNewButton();

            button.Text = a_bLocalize ? Localization.LocalizationBase<string, Localization.TextData>.Get(a_text) : a_text;

            button.ID = a_id;
        }

        public void ShowChatPresets()
        {
            Show();
            m_chatPresetsParent.SetActive(true);
            m_chatHistoryParent.SetActive(false);
        }

        public bool IsShowingChatPresets()
        {
            // True whenever history is hidden, whether or not the presets are active.
            return !m_chatHistoryParent.activeSelf;
        }

        public void ShowChatHistory()
        {
            Show();
            m_chatPresetsParent.SetActive(false);
            m_chatHistoryParent.SetActive(true);
        }

        public void ShowAll()
        {
            Show();
            m_chatPresetsParent.SetActive(true);
            m_chatHistoryParent.SetActive(true);
        }

        ChatButton GetNewButton()
        {
            if (!IsInited)
            {
                Init();
            }

            ChatButton button = UnityObjectPooler<ChatButton, int>.RetrieveFromPool(GetInstanceID());

            // A button fresh from the pool is parented and linked to this panel once; recycled
            // buttons keep that setup.
            if (!button.IsInited)
            {
                button.transform.SetParent(m_chatButtonParent, false);
                button.ChatPanel = this;
                button.IsInited = true;
            }
            return button;
        }

        LogItem GetNewLogItem()
        {
            if (!IsInited)
            {
                Init();
            }

            LogItem logItem = UnityObjectPooler<LogItem, int>.RetrieveFromPool(GetInstanceID());

            if (!logItem.IsInited)
            {
                logItem.transform.SetParent(m_logItemParent, false);
                logItem.IsInited = true;
            }
            return logItem;
        }

        public Action<string> OnChatPresetButtonClickedCallback { get; set; }

        /// <summary>
        /// Forwards the clicked button's ID, not its text, to the callback.
        /// </summary>
        internal void OnChatPresetButtonClicked(ChatButton a_buttonClicked)
        {
            if (OnChatPresetButtonClickedCallback != null)
            {
                OnChatPresetButtonClickedCallback(a_buttonClicked.ID);
            }
        }

        public Action<string> OnCustomChatSendButtonClickedCallback { get; set; }

        /// <summary>
        /// Passes the raw input text; the field is not cleared here.
        /// </summary>
        public void OnCustomChatSendButtonClicked(InputField a_InputField)
        {
            if (OnCustomChatSendButtonClickedCallback != null)
            {
                OnCustomChatSendButtonClickedCallback(a_InputField.text);
            }
        }

        public void OnShowChat()
        {
            if (!IsInited)
            {
                Init();
            }

            CurrentCatagory = GAME_CHAT; 
            UpdateLogItemEntryList(GAME_CHAT,_dictLogItems[GAME_CHAT]);
        }

        public void OnShowGameActions()
        {
            CurrentCatagory = GAME_ACTION; 
            UpdateLogItemEntryList(GAME_ACTION, _dictLogItems[GAME_ACTION]);
        }

        public void AddChatEntry(string a_imageURL, string a_Text)
        {
            if (!IsInited)
            {
                Init();
            }

            LogItemData entryData = new LogItemData();
            entryData.URL = a_imageURL;
            entryData.Text = a_Text;

            _dictLogItems[GAME_CHAT].Add(entryData);

            TrimAccessEntries(GAME_CHAT);

            UpdateLogItemEntryList(GAME_CHAT, _dictLogItems[GAME_CHAT]);
        }
        public void AddGameActionEntry(string a_imageURL, string a_Text)
        {
            if (!IsInited)
            {
                Init();
            }

            LogItemData entryData = new LogItemData();
            entryData.URL = a_imageURL;
            entryData.Text = a_Text;

            _dictLogItems[GAME_ACTION].Add(entryData);

            TrimAccessEntries(GAME_ACTION);

            UpdateLogItemEntryList(GAME_ACTION, _dictLogItems[GAME_ACTION]);
        }
        /// <summary>
        /// Drops the oldest entries from the front; at 101 entries the first one is removed,
        /// leaving 100.
        /// </summary>
        void TrimAccessEntries(string a_Key)
        {
            if (_dictLogItems[a_Key].Count > MAX_ENTRIES)
            {
                _dictLogItems[a_Key].RemoveRange(0, _dictLogItems[a_Key].Count - MAX_ENTRIES);
            }
        }

        public void ClearEntries()
        {
            if (!IsInited)
            {
                Init();
            }

            _dictLogItems[GAME_CHAT].Clear();
            _dictLogItems[GAME_ACTION].Clear();
            UpdateLogItemEntryList(GAME_ACTION, _dictLogItems[GAME_ACTION]);
        }

        /// <summary>
        /// Redraws only when the category is the one on screen. Rendered rows are refilled in
        /// order, surplus rows are hidden, and missing rows come from the pool. Example: 3 rendered
        /// rows and 5 items fill the 3 and add 2; 5 rows and 2 items fill 2 and hide 3. Rows are
        /// never removed from m_lstRenderingEntries.
        /// </summary>
        void UpdateLogItemEntryList(string a_strCatagory, List<LogItemData> a_Items)
        {
            if (string.Compare(a_strCatagory, CurrentCatagory) == 0)
            {

                bool atBottom = false;

                // ScrollRect's normalized y of 0 is the bottom. This is read before the rows
                // change, so only a view already at the bottom follows new entries.
                if (m_logItemScrollRect.normalizedPosition.y <= 0)
                {
                    atBottom = true;
                }

                int count = 0;

                // this is the posivite local delta for enteries that should be added
                int deltaInCount = a_Items.Count - m_lstRenderingEntries.Count;

                // 1. first filling in the existing entries
                foreach (LogItem logItem in m_lstRenderingEntries)
                {
                    if (count < a_Items.Count)
                    {
                        logItem.Text = a_Items[count].Text;
                        logItem.ImageURL = a_Items[count++].URL;
                        logItem.Show();
                    }
                    else
                    {
                        logItem.Hide();
                    }
                }

                if (deltaInCount > 0)
                {
                    for (int i = 0; i < deltaInCount; i++)
                    {
                        LogItem logItem = GetNewLogItem();
                        logItem.Text = a_Items[count].Text;
                        logItem.ImageURL = a_Items[count++].URL;
                        logItem.gameObject.SetActive(true);
                        logItem.Show();
                        m_lstRenderingEntries.Add(logItem);
                    }
                }

                if (atBottom)
                {
                    // The snap to the bottom runs half a second later through Invoke, not in this
                    // frame.
                    Invoke("AutoScroll", 0.5f);

                }
            }
        }

        void AutoScroll()
        {
            m_logItemScrollRect.normalizedPosition = new Vector2(m_logItemScrollRect.normalizedPosition.x, 0f);
        }

        internal void SetVisible(bool a_bShowFlag)
        {
            gameObject.SetActive(a_bShowFlag);
        }

        internal void StartFadingOut()
        {
            if (m_EntryExitEffectExecuter != null)
            {
                m_EntryExitEffectExecuter.SetVisible(false, onFadingOutComplete);
            }
        }

        internal void StartFadingIn()
        {
            if (m_EntryExitEffectExecuter != null)
            {
                m_EntryExitEffectExecuter.SetVisible(true);
            }
        }

        /// <summary>
        /// base.Show runs first, then the fade-in if Init found an executer.
        /// </summary>
        public override void Show()
        {
            base.Show();
            StartFadingIn();
        }

        /// <summary>
        /// Fades out first and calls base.Hide only when the fade completes. With no
        /// EntryExitEffectExecuter child, StartFadingOut does nothing and base.Hide is never
        /// reached.
        /// </summary>
        public override void Hide()
            {
            if (!IsInited)
            {
                Init();
            }
            StartFadingOut();
            }

        internal void onFadingOutComplete()
        {
            base.Hide();
        }


        public class LogItemData
        {
            public string URL;
            public string Text;
        }
    }

 

    public class LogItem : UILabel 
    {
        [SerializeField]
        private Text m_text;

        public string Text
        {
            get { return m_text.text; }
            set { m_text.text = value; }
        }

        [SerializeField]
        private AvatarLabel m_image;

        /// <summary>
        /// A null or empty URL stops any avatar load; anything else starts loading that avatar.
        /// </summary>
        public string ImageURL
        {
            set 
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_image.AbortLoadingAndRest(false);
                }
                else
                {
                    m_image.setAvatar(value);
                    
                } 
            }
        }
        /// <summary>
        /// Set by ChatPanel once the row has been parented, so a recycled row skips that step.
        /// </summary>
        public bool IsInited { get; set; }
    }
}
