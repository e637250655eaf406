/*
 * Base component that downloads bytes from a URL and turns them into a typed T through the
 * subclass's Convert. Several StartDownload calls made while a download runs share one request,
 * and each caller's callback fires once when it ends. The actual fetch goes through
 * ContentDownloader, which is this component (a WWW coroutine) unless another downloader is
 * assigned.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
    [Serializable]
    public abstract class DownloadableContent<T> : MonoBehaviour, IContentDownloader
    {
        #region - IMembers -
        /// <summary>
        /// Optional replacement fetcher; while null, ContentDownloader returns this instance.
        /// </summary>
        private IContentDownloader m_contentDownloader;
        #endregion

        #region - Editable -
        [SerializeField]
        private string m_URL = string.Empty;
        #endregion
        
        /// <summary>
        /// Called only with non-null bytes, that is, after a successful download.
        /// </summary>
        protected abstract T Convert(byte[] a_rawData);

        #region - Constructors -
        protected DownloadableContent()
        {

        }
        #endregion

        /// <summary>
        /// Ignores a_URL and fetches this component's own URL property.
        /// </summary>
        void IContentDownloader.DownloadData(string a_URL, Action<string, byte[]> a_callback)
        {
            this.DownloadData(a_callback);
        }
        
#region - Properties -

        public T Data
        {
            get;
            private set;
        }

        public byte[] RawData
        {
            get;
            private set;
        }

        public IContentDownloader ContentDownloader
        {
            get
            {
                if (m_contentDownloader != null)
                {
                    return m_contentDownloader;
                }

                return this;
            }

            set
            {
                m_contentDownloader = value;
            }
        }

        public bool IsDataBeingDownloaded
        {
            get;
            private set;
        }

        public virtual string URL
        {
            get
            {
                return m_URL;
            }
            set
            {
                m_URL = value;
            }
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// A null callback is ignored and starts nothing. Otherwise the callback is queued, and a
        /// request goes out only if none is in flight.
        /// </summary>
        public void StartDownload(Action<T> a_onCompleteCallback)
        {
            if (a_onCompleteCallback == null)
            {
                return;
            }

            m_callbacks += a_onCompleteCallback;
            
            if (!IsDataBeingDownloaded)
            {
                IsDataBeingDownloaded = true;
                ContentDownloader.DownloadData(URL, (string a_url, byte[] a_data) =>
                {
                    RawData = a_data;
                    // On failure RawData becomes null but Data is not reset, so callbacks receive
                    // the previously converted value, or default(T) if there was none.
                    if (RawData != null)
                    {
                        Data = Convert(RawData);
                    }

                    this.IsDataBeingDownloaded = false;

                    this.OnDataDownloaded();

                    // The queue is detached before invoking, so a callback that calls
                    // StartDownload again queues for the next download rather than this one.
                    Action<T> callbacks = m_callbacks;
                    m_callbacks = null;
                    callbacks(Data);

                });
            }

        }

        protected virtual void OnDataDownloaded()
        {

        }

        public virtual void ClearData()
        {
            Data = default(T);
            RawData = null;
        }

        /// <summary>
        /// The callback gets null bytes whenever WWW reports an error, which StartDownload treats
        /// as a failed download.
        /// </summary>
        protected virtual void DownloadData(Action<string, byte[]> a_callback)
        {
            WWW www = new WWW(URL);
            StartCoroutine(GetItDownloaded(www, () =>
            {
                a_callback.Invoke(URL, string.IsNullOrEmpty(www.error) ? www.bytes : null);
            }));
        }

        IEnumerator GetItDownloaded(WWW a_www, Action a_onDone)
        {
            yield return a_www;

            a_onDone();
        }

#endregion

        event Action<T> m_callbacks;
    }
}
