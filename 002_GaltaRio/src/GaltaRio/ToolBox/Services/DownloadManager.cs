using System;
using UnityEngine;
using BestHTTP;

namespace GaltaRio.ToolBox.Services
{
    /// <summary>
    /// BestHTTP based downloads; memory caching is handled here for textures only, disk caching is
    /// delegated to BestHTTP.
    /// </summary>
    public static class DownloadManager
    {
		/// <summary>
		/// Caching Flag
		/// </summary>
		[Flags]
		public enum CachingFlag
		{
			None	= 0,        //!< none, download each request again
			Memory	= 1,		//!< cache the content in memory, so no memory IO is required on RE-REQUEST
			Disk	= 2,        //!< cache the content on Disk, so no network IO is done (from BestHTTP)
			
			Both	= Memory | Disk //!< cache it in memory and on disk as well
		}

        /// <summary>
		/// Download the texture with the default certification from the specified URL.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_cachingflags">Caching flag.</param>
        public static void DownloadTexture<ID>(Uri a_uri, ID a_id, Action<ID, Texture2D> a_callback, CachingFlag a_cachingflags = CachingFlag.Both)
        {
	        // The memory cache key is the MD5 of the absolute URI, so URIs differing only in query
	        // string or case get separate entries.
	        var strURIMD5 = a_uri.AbsoluteUri.GetHashMD5();
			//check if in cache (no download required, not even from BestHTTP cache)
			if ( ( a_cachingflags & CachingFlag.Memory ) > 0 && ContentManager<string,Texture2D>.ContainsKey( strURIMD5 ) )
			{
				if ( null != a_callback )
				{
					a_callback( a_id, ContentManager<string, Texture2D>.Get( strURIMD5 ) );
				}

				return;
			}

	        var req = new HTTPRequest(a_uri, HTTPMethods.Get, (HTTPRequest a_req, HTTPResponse a_resp) =>
	                                  {
		                                  Texture2D tex = null;
		                                  	
		                                  // A null response (for example a connection failure)
		                                  // still invokes the callback, with a null texture.
		                                  if ( null != a_resp && a_resp.IsSuccess )
		                                  {
			                                  tex = a_resp.DataAsTexture2D;

			                                  if ( null != tex  )
			                                  {
				                                  //cache in memory if required
				                                  if ( ( a_cachingflags & CachingFlag.Memory ) != 0 )
				                                  {
					                                  // Both branches store the texture; a new download
					                                  // replaces any cached one.
					                                  if ( ContentManager<string, Texture2D>.ContainsKey( strURIMD5 ) )
					                                  {
						                                  ContentManager<string, Texture2D>.Set( strURIMD5, tex );
					                                  }
					                                  else
					                                  {
						                                  ContentManager<string, Texture2D>.Set( strURIMD5, tex );
					                                  }
				                                  }
			                                  }
			                                  }
		                                  	
		                                  if ( null != a_callback )
		                                  {
			                                  a_callback ( a_id, tex );
		                                  }
		                                  
	                                  });

            
            // Without the Disk flag BestHTTP skips its own cache for this request.
            req.DisableCache = ( a_cachingflags & CachingFlag.Disk ) == 0;

			// Alternate SSL is always turned off here.
			req.UseAlternateSSL = false;

            req.Send();
        }

		/// <summary>
		/// Download the texture with the default certification from the specified URL.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadTexture( Uri a_uri, Action<Texture2D> a_callback, CachingFlag a_cachingflags = CachingFlag.Both )
		{
			// The callback delegate doubles as the id; the wrapper ignores it.
			DownloadTexture ( a_uri, a_callback, ( a_id, a_texture ) => 
			                  {
				if ( null != a_callback )
				{
					a_callback ( a_texture );
				}
			}, 
               a_cachingflags );
		}

		/// <summary>
		/// Download the text from with the default certification.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_id">Object to be used as unique identifier in cases where response is handled in case specific manner.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_progressCallback">A progress callback.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadText<ID>(Uri a_uri, ID a_id, Action<ID, string> a_callback, Action<ID, float> a_progressCallback = null, CachingFlag a_cachingflags = CachingFlag.Both )
        {	
            var req = new HTTPRequest(a_uri, HTTPMethods.Get, (HTTPRequest a_req, HTTPResponse a_resp) =>
	                                  {
		                                  string szResponse = null;		                                  	
		                                  	
		                                  if ( null != a_resp )
		                                  {
			                                  // The text is returned even for error status codes;
			                                  // the callback does not tell success from failure.
			                                  szResponse = a_resp.DataAsText;
			                                  }
		                                  	
		                                  if ( null != a_callback )
		                                  {
			                                  a_callback ( a_id, szResponse );
		                                  }
		                                  
	                                  });

            
            req.DisableCache = ( a_cachingflags & CachingFlag.Disk ) == 0;

			req.UseAlternateSSL = false;


			req.OnProgress = (originalRequest, downloaded, downloadLength) => {
				if ( null != a_progressCallback )
				{
					// If the server sends no length, downloadLength may be zero or negative, which
					// gives an infinite, NaN or negative percent.
					float percent = ( (float)downloaded / (float)downloadLength );
					a_progressCallback ( a_id, percent );
				}
			};

            req.Send();
        }

		/// <summary>
		/// Download the text from the specified URL with the default certification.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_progressCallback">A progress callback.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadText( Uri a_uri, Action<string> a_callback, Action<float> a_progressCallback = null, CachingFlag a_cachingflags = CachingFlag.Both )
		{
			DownloadText ( a_uri, a_callback, ( a_action, a_text ) =>
			               {
				if ( null != a_callback ) a_callback ( a_text );
			}, ( action, a_val ) =>
			           {
						if ( null != a_progressCallback ) a_progressCallback ( a_val );
					}, a_cachingflags );
		}


		/// <summary>
		/// Download the data from the specified URL with the default certification.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_id">Id.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadData<ID>(Uri a_uri, ID a_id, Action<ID, byte[]> a_callback, CachingFlag a_cachingflags = CachingFlag.Both )
		{	
			var req = new HTTPRequest(a_uri, HTTPMethods.Get, (HTTPRequest a_req, HTTPResponse a_resp) =>
			                          {
				                          byte[] data = null;		                                  	
				
				                          if ( null != a_resp )
				                          {
					                          // The body is passed on regardless of HTTP status
					                          // code.
					                          data = a_resp.Data;
				                          }
		                                  	
				                          if ( null != a_callback )
				                          {
											  a_callback ( a_id, data );
				                          }
		                                  
		                          });
			
            
			req.DisableCache = ( a_cachingflags & CachingFlag.Disk ) == 0;

			req.UseAlternateSSL = false;
            
			req.Send();
		}

		/// <summary>
		/// Download the data from the specified URL with the default certification.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadData( Uri a_uri, Action<byte[]> a_callback, CachingFlag a_cachingflags = CachingFlag.Both )
		{
			DownloadData ( a_uri,
			               a_callback,
			               ( a_id, dt ) => 
						   {
								if ( null != a_callback ) a_callback ( dt );
							}, 
							a_cachingflags );
		}

		/// <summary>
		/// Download the AssetBundle from the specified URL with the default certification.
		/// </summary>
		/// <param name="a_uri">The resource to fetch.</param>
		/// <param name="a_callback">Notification Handler.</param>
		/// <param name="a_progressCallback">A progress callback.</param>
		/// <param name="a_cachingflags">Cache the resource in memory and/or on Disk (or in the local cache of BestHTTP).</param>
		public static void DownloadAssetBundle<ID>( Uri a_uri, ID a_id, Action<ID, AssetBundle> a_callback, Action<ID, float> a_progressCallback = null, CachingFlag a_cachingflags = CachingFlag.Both )
		{
			var req = new HTTPRequest ( a_uri, HTTPMethods.Get, (HTTPRequest a_req, HTTPResponse a_resp) =>
			                           {
				byte[] data = null;

				if ( null != a_resp )
				{
					data = a_resp.Data;
				}

				//construct an asset bundle with the raw data
				AssetBundle asBundle = null != data ? AssetBundle.LoadFromMemory ( data ) : null;
				
				if ( null != a_callback )
				{
					a_callback ( a_id, asBundle );
				}
				
			} );
			
			req.DisableCache = ( a_cachingflags & CachingFlag.Disk ) == 0;
			
			req.UseAlternateSSL = false;


			// Progress is reported in 0..1, e.g. 512 of 2048 bytes gives 0.25, and is passed on
			// keyed by the id.
			req.OnProgress = (originalRequest, downloaded, downloadLength) => {
				if ( null != a_progressCallback )
				{
					float percent = ( (float)downloaded / (float)downloadLength );
					a_progressCallback ( a_id, percent );
				}
			};
			
			req.Send();
		}

		/// <summary>
		/// Only replaces an existing memory entry; an uncached URI is left uncached.
		/// </summary>
		public static void ReplaceTexture ( Uri a_uri, Texture2D a_texture )
		{
			var strURIMD5 = a_uri.AbsoluteUri.GetHashMD5();
			if ( ContentManager<string, Texture2D>.ContainsKey( strURIMD5 ) )
			{
				ContentManager<string, Texture2D>.Set( strURIMD5, a_texture );
			}
		}

		/// <summary>
		/// Returns null when the texture is not in memory; it never downloads.
		/// </summary>
		public static Texture2D GetTextureFromMemory ( Uri a_uri )
		{
			var strURIMD5 = a_uri.AbsoluteUri.GetHashMD5();
			return ContentManager<string, Texture2D>.Get ( strURIMD5 );
		}

		/// <summary>
		/// Is this request allowed to use BestHTTP alternate SSL support.
		/// <para>Currently: Alternate SSL is when we bypass the secure https connection and simply use http and https as security is handled servers side</para>
		/// </summary>
		/// <param name="a_URL">A URL.</param>
		internal static bool ShouldThisURLRequestUseAlternateSSL( string a_URL )
		{
			//simple rules for now, we only unlock alternative SSL on our lanbevia servers
			if ( null != GameProfileHandler.CurrentGameProfile 
			    && a_URL.Contains ( GameProfileHandler.CurrentGameProfile.BaseURLAuthority ) )
			{
				return true;
			}
			
			return false;
		}
    }
}
