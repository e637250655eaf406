/*
 * Contract for fetching a URL and passing a string and a byte array to a callback.
 */
using System;
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
    public interface IContentDownloader
    {
        void DownloadData(string a_URL, Action<string, byte[]> a_callback);
    }
}
