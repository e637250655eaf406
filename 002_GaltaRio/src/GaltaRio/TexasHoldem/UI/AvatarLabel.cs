/*
 * Loads an avatar picture from a URL into a UI Image or RawImage, showing a loading object while
 * it waits and fading the picture in once it arrives. setAvatar records the URL and resets the
 * state to NoSent. OnEnable then runs, either called directly or by Unity when the object becomes
 * active, and either finds a sprite in a static cache shared by every instance or downloads the
 * texture and caches a sprite for it. Both paths end in OnAvatarRetrieved, which optionally masks
 * and assigns the sprite and sets ReceivedSuccess so Update lerps the colour from transparent to
 * the end colour; on failure a retry button re-runs OnEnable. ShowProfile is a separate static
 * helper that fetches a player profile into a lazily found profile UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


using static GaltaRio.ToolBox.Graphics;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.UI;

using BestHTTP;

namespace GaltaRio.TexasHoldem.UI {
    public class AvatarLabel : GaltaRio.ToolBox.UI.UILabel {
        public const int MAX_AVATAR_SIZE = 256;
		
        #region Public Properties
        public GameObject m_loadingObject;
        public Button     m_retryButton;
        /// <summary>
        /// Fade progress from 0 to 1, advanced by Update while in ReceivedSuccess; 0 means the fade
        /// has not started yet.
        /// </summary>
        private float     m_fElapsedTime = 0.0f;
        public float      m_fadeInTime = 1.0f;
        #endregion
        
        #region Private entities
        /// <summary>
        /// Lookup progress: NoSent tells OnEnable to start a lookup, Sent means one is in flight,
        /// the two Received values are set by OnAvatarRetrieved, and ImageSet means the fade-in has
        /// finished.
        /// </summary>
        private enum ImageState {
            NoSent,
            Sent,
            ReceivedSuccess,
            ReceivedFailure,
            ImageSet
        }

        private ImageState m_state;
        /// <summary>
        /// Black serves as "not yet captured": setAvatar copies the graphic's colour into
        /// m_endColor on first use, and m_startColor is that colour with alpha 0.
        /// </summary>
        private Color m_startColor = Color.black;
        private Color m_endColor = Color.black;
        private bool m_bApplyMask = false;
        private MaskType m_MaskType = MaskType.Plain;
        private bool m_IsRawImage;
        public UnityEngine.Texture m_RawImageDefaultTexture;
        /// <summary>
        /// Static, so it is shared by every instance; the code here only adds entries, keyed by the
        /// URL string.
        /// </summary>
        private static Dictionary<string, Sprite> s_dictSpriteCache = new Dictionary<string, Sprite>();

        /// <summary>
        /// Found on the first successful ShowProfile lookup and kept for all later calls.
        /// </summary>
        static IPlayerProfileUI _PlayerProfileUI = null;
        #endregion // Private entities

        #region Properties
        public string AvatarURL { get; private set; }
        #endregion // Properties
        
        /// <summary>
        /// Plain overload with no mask; HoldemAvatarLabel overrides it.
        /// </summary>
        public virtual void setAvatar(string a_strAvatarName)
        {
            setAvatar(a_strAvatarName, false, MaskType.Plain);
        }
        public void setAvatar(string a_strAvatarName, bool a_bApplyMask, MaskType a_MaskType = MaskType.Plain)
        {
            // Skips the reload when the same URL is already fully shown. If the same URL is still
            // loading or fading, the call only updates the mask settings and enables the graphic,
            // because the URL comparison below fails.
            if(m_state == ImageState.ImageSet && this.AvatarURL != null && this.AvatarURL.Equals(a_strAvatarName))
				return;

            m_bApplyMask = a_bApplyMask;
            m_MaskType = a_MaskType;

			this.UnityGraphic.enabled = true;

            if(this.AvatarURL != a_strAvatarName) {

                // Captures the graphic's current colour as the fade target the first time, while
                // m_endColor still holds its black default.
                if(m_endColor == Color.black) {
                    m_endColor = this.UnityGraphic.color;
                }
				// Example: an end colour of (1,1,1,1) gives a start of (1,1,1,0), so the fade runs
				// from transparent to the full colour.
				m_startColor = new Color(m_endColor.r, m_endColor.g, m_endColor.b, 0.0f);

                // Clears the previous picture back to the default texture or to no override
                // sprite, so the old avatar does not stay visible while the new one loads.
                Graphic graphic = this.getGrapichEntity();
                if(graphic != null) {
                    if(m_IsRawImage) {
                        ((RawImage)graphic).texture = m_RawImageDefaultTexture;
                    }
                    else {
                        ((Image)graphic).overrideSprite = null;
                    }
                }
               
                this.AvatarURL = a_strAvatarName;
                if(m_loadingObject != null) {
                    m_loadingObject.gameObject.SetActive(true);
                }

                m_state        = ImageState.NoSent;
                m_fElapsedTime = 0.0f;
				
				// The lookup lives in OnEnable; an active object gets it called directly, while
				// activating an inactive one makes Unity call it.
				if (gameObject.activeSelf) { 
					OnEnable ();
				}
				else { 
					this.gameObject.SetActive(true);
				}
            }
        }

        /// <summary>
        /// Shows a sprite directly without touching the state or AvatarURL; with a RawImage a null
        /// sprite throws, because its texture is read.
        /// </summary>
        public void SetImage(Sprite a_sprite)
        {
            Graphic graphic = this.getGrapichEntity();
            if(graphic != null) {
                if(m_IsRawImage){
                    ((RawImage)graphic).texture = a_sprite.texture;
                }
                else {
                    ((Image)graphic).overrideSprite = a_sprite;
                }
            }
        }

        public void SetColor(Color a_Color)
        {
            Graphic graphic = this.getGrapichEntity();
            if(graphic != null) {
				// During a fade the colour becomes the new fade target instead of being applied,
				// so Update's lerp does not overwrite it on the next frame.
				if(m_state == ImageState.ReceivedSuccess)
					m_endColor = a_Color;
				else
					graphic.color = a_Color;
            }
        }

        /// <summary>
        /// Tries Image first, then RawImage, and records which one in m_IsRawImage, which every
        /// caller reads right after this call; returns null if UnityGraphic is neither.
        /// </summary>
        Graphic getGrapichEntity()
        {
            Graphic graphic = this.UnityGraphic as Image;

            if(graphic == null) {
                m_IsRawImage = true;
                graphic = this.UnityGraphic as RawImage;
            }
            else {
                m_IsRawImage = false;
            }

            return graphic;
        }

        // 외부 uri에서 아바타를 로딩하지 않도록 처리...
        public void AbortLoadingAndRest(bool a_bShowLoading = false)
        {
            // An empty URL makes OnEnable skip loading, and makes any pending download callback
            // drop its result because its captured URL no longer matches.
            this.AvatarURL = string.Empty;
            m_state = ImageState.NoSent;

            Graphic graphic = this.getGrapichEntity();
            if(graphic != null) {
                if(m_IsRawImage){
                    ((RawImage)graphic).texture = m_RawImageDefaultTexture;
                }
                else {
                    ((Image)graphic).overrideSprite = null;
                }

                // Restores the full colour in case a fade left the graphic transparent; skipped if
                // m_endColor was never captured.
                if(m_endColor != Color.black) {
                    graphic.color = m_endColor;
                }
            }

            if(m_loadingObject != null) {
                m_loadingObject.gameObject.SetActive(a_bShowLoading);
            }
        }

        protected override void OnEnable() {
            base.OnEnable();

            // Only NoSent starts work; re-enabling in Sent or the Received states does nothing, so
            // a second request is not issued while one is pending.
            switch(m_state)
            {
            case ImageState.NoSent :
                m_state = ImageState.Sent;

                // With an empty URL the state still moves to Sent, and nothing more happens until
                // setAvatar or a retry resets it.
                if(!string.IsNullOrEmpty(this.AvatarURL)) {

                    Sprite cachedSprite;
                    if(s_dictSpriteCache.TryGetValue(this.AvatarURL, out cachedSprite)) {
                        OnAvatarRetrieved();
                    }
                    else {
                        // Captured copy of the requested URL, which the callback compares with
                        // AvatarURL to tell whether a newer setAvatar replaced it.
                        string tempAvatarUrl = this.AvatarURL;
                        try {
                            Uri avatarUri = new Uri(this.AvatarURL);
                            // A late reply for a URL that is no longer current is cached but
                            // otherwise ignored.
                            DownloadManager.DownloadTexture(avatarUri, (Texture2D srcTexture) => {
                                Sprite downloadedSprite = null;

                                // A null texture means the download failed; nothing is cached, so
                                // OnAvatarRetrieved finds no sprite and reports failure.
                                if(srcTexture != null) {
                                    Rect rectRaws = new Rect(0, 0, srcTexture.width, srcTexture.height);
                                    // Pivot at the centre, 100 pixels per unit, full-rect mesh;
                                    // the masked sprite below uses the same settings.
                                    downloadedSprite = Sprite.Create( srcTexture, rectRaws, new Vector2(0.5f, 0.5f), 100.0f, 0, SpriteMeshType.FullRect );

                                    // memory cache
                                    s_dictSpriteCache[tempAvatarUrl] = downloadedSprite;
                                }

                                if(tempAvatarUrl != this.AvatarURL)
                                    return;

                                OnAvatarRetrieved();
                            }, DownloadManager.CachingFlag.Both);
                        }
                        catch(UriFormatException) {
                            // A malformed URL is handled like a failed download: with no cache
                            // entry the state becomes ReceivedFailure and the retry button
                            // appears.
                            OnAvatarRetrieved();
                        }
                    }
                }
                break;

            case ImageState.ImageSet :
                if(m_loadingObject != null) {
                    m_loadingObject.gameObject.SetActive(false);
                }
                break;
            }
        }
        
        /// <summary>
        /// Reads the sprite back from the cache by the current URL, so cache hits and fresh
        /// downloads share this one path.
        /// </summary>
        protected virtual void OnAvatarRetrieved() {
            Sprite m_AvatarSprite;
            if(s_dictSpriteCache.TryGetValue(this.AvatarURL, out m_AvatarSprite)) {
                // Masking builds a new texture and sprite on each call and leaves the cached
                // sprite unmasked, so other labels with the same URL apply their own mask.
                if(m_bApplyMask) {
                    Texture2D maskedTexture = GaltaRio.ToolBox.Graphics.applyMask(m_AvatarSprite.texture, m_MaskType);
                    Rect rectRaws = new Rect(0, 0, m_AvatarSprite.texture.width, m_AvatarSprite.texture.height);
                    m_AvatarSprite = Sprite.Create(maskedTexture, rectRaws, new Vector2(0.5f, 0.5f), 100.0f, 0, SpriteMeshType.FullRect );
                }
            }

            // ReceivedSuccess hands the fade over to Update.
            m_state = (m_AvatarSprite != null) ? ImageState.ReceivedSuccess : ImageState.ReceivedFailure;
            
            Graphic graphic = this.getGrapichEntity();
            if(graphic != null && m_AvatarSprite != null) {
                if(m_IsRawImage){
                    ((RawImage)graphic).texture = m_AvatarSprite.texture;
                }
                else {
                    ((Image)graphic).overrideSprite = m_AvatarSprite;
                }

                // Makes the new image transparent at once, so it does not appear at full colour
                // before the fade begins.
                if(this.gameObject.activeInHierarchy) {
                    graphic.color = m_startColor;
                }
            }
            if(m_loadingObject != null) {
                m_loadingObject.gameObject.SetActive(false);
            }
            
            // The listener is added on each failure and removed on click, so it is registered once
            // per failed attempt.
            if(m_state == ImageState.ReceivedFailure && m_retryButton != null) {
                m_retryButton.gameObject.SetActive(true);
                m_retryButton.onClick.AddListener(OnRetryButtonClick);
            }
        }
        
        private void OnRetryButtonClick() {
            m_retryButton.onClick.RemoveListener(OnRetryButtonClick);
            m_retryButton.gameObject.SetActive(false);
            
            // Back to NoSent so that OnEnable starts a fresh lookup for the same URL.
            m_state = ImageState.NoSent;
            OnEnable();
        }
        
        /// <summary>
        /// Example: with m_fadeInTime 1 at 60 fps each frame adds about 0.0167, so the colour
        /// reaches m_endColor after about 60 frames and the state becomes ImageSet. A fade time of
        /// 0 with a positive delta gives infinity, which the check below turns into an immediate
        /// finish.
        /// </summary>
        private void Update() {
            if(m_state == ImageState.ReceivedSuccess) {
                Graphic graphic = this.getGrapichEntity();
                if(graphic != null) {
                    if(m_fElapsedTime == 0.0f) {
                        graphic.color = m_startColor;
                    }
                }

                m_fElapsedTime += Time.deltaTime / m_fadeInTime;
                if(m_fElapsedTime >= 1.0f) {
                    m_fElapsedTime = 1.0f;
                    m_state = ImageState.ImageSet;
                }

                if(graphic != null) {
                    graphic.color = Color.Lerp(m_startColor, m_endColor, m_fElapsedTime);
                }
            }
        }


        public void OnShowProfile(Text a_Text)
        {
            // The text shown by a_Text is passed on as the profile key.
            ShowProfile(a_Text.text);
        }

        public static void ShowProfile(string a_strText)
        {
            // Looked up until one is found; a null result is retried on the next call.
            _PlayerProfileUI = _PlayerProfileUI ?? UIManager.GetImplementor<IPlayerProfileUI>();

            if(_PlayerProfileUI != null) {
                
                THGame.FetchProfile(a_strText, _PlayerProfileUI);
            }
        }
    }   
}
