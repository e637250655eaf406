/*
 * Cross-fades city background images. The previous texture is copied to _OldCityImage, and the
 * newly downloaded one fades in on _CurrentCityImage over m_fadeInTime seconds. A request that
 * arrives during a fade is queued, keeping only the latest, and Update starts it once the fade
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.UI;

using BestHTTP;

namespace GaltaRio.TexasHoldem.UI
{
	public class HoldemCityBGLoader : MonoBehaviour
	{
		#region Properties
		[SerializeField]
		private RawImage  _OldCityImage;
		[SerializeField]
		private RawImage  _CurrentCityImage;
		#endregion

		#region Private
		private bool  _fadeInImage;
		private bool _bFirstTime = true;
		public float m_fadeInTime = 1.0f;
		private float m_fElapsedTime = 0.0f;
		private Color m_startColor = Color.black;
		private Color m_endColor = Color.black;
		#endregion
		
		[SerializeField]
		public GameObject _loadingObject;
		
		private string _strCurrentCityUrl = string.Empty;
		private string _strQueuedCityUrl = string.Empty;
		
		
		private void Awake()
		{
			// Captures the current image's colour as the fade target.
			if(m_endColor == Color.black) {
				m_endColor = _CurrentCityImage.color;
			}
		}

		public void setCityBG(string a_strCityUrl)
		{
			// Only one queued URL is kept, and later calls overwrite it; a request for the URL
			// already fading is ignored.
			if (_fadeInImage)
			{
				if(!string.Equals(_strCurrentCityUrl, a_strCityUrl))
				{
					_strQueuedCityUrl = a_strCityUrl;
				}

				return;
			}

			_strCurrentCityUrl = a_strCityUrl;
			_fadeInImage = false;
			m_startColor = new Color(m_endColor.r, m_endColor.g, m_endColor.b, 0.0f);

			if(_OldCityImage != null)
			{
				// On the first call there is no previous texture to copy, so the old image is left
				// as it is.
				if(!_bFirstTime) {
					_OldCityImage.texture  = _CurrentCityImage.texture;
					_OldCityImage.color    = Color.white; 
				}
				else {
					_bFirstTime = false;
				}
			}

			// new Uri throws UriFormatException for a malformed URL, and it is not caught here.
			DownloadManager.DownloadTexture(new Uri(a_strCityUrl), (Texture2D a_texture) => {
				// Drops a reply for a URL that is no longer current.
				if (string.Compare (_strCurrentCityUrl, a_strCityUrl) != 0)
					return;

				// A null texture keeps the current picture and starts no fade; only the loading
				// object is hidden.
				if (a_texture != null) {
					_CurrentCityImage.texture = a_texture;
					_CurrentCityImage.color   = m_startColor; 
					m_fElapsedTime = 0.0f;
					_fadeInImage = true;
				}
				
				if(_loadingObject != null)
				{
					_loadingObject.SetActive(false);
				}
				
			}, DownloadManager.CachingFlag.Both);
		}
		
		private void Update()
		{
			if(_fadeInImage)
			{
				if(m_fElapsedTime == 0.0f) {
					_CurrentCityImage.color = m_startColor;
				}
				
				m_fElapsedTime += Time.deltaTime / m_fadeInTime;
				if(m_fElapsedTime >= 1.0f) {
					m_fElapsedTime = 1.0f;
					_fadeInImage = false;
					// setCityBG now goes ahead because _fadeInImage was just cleared.
					if(!string.IsNullOrEmpty(_strQueuedCityUrl)) {
						setCityBG(_strQueuedCityUrl);
						_strQueuedCityUrl = string.Empty;
					}
				}
					_CurrentCityImage.color = Color.Lerp(m_startColor, m_endColor, m_fElapsedTime);
			}
		}
		
	}
}
