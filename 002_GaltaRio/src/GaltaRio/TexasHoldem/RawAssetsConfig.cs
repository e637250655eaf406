/*
 * Serializable list of asset bundle names; GameConfigLoader joins each to the asset bundle base
 * URL and registers it with AssetBundleManager as a raw asset.
 */
using System;
using GaltaRio.ToolBox.Services;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	[Serializable]
	public class RawAssetsConfig
	{
		//----------------------------Private Variables-------------------------
		[SerializeField]
        [Tooltip ("Raw asset list which will be dowlnloaded & kept loaded")]
		string[] m_RawAssetsList;
		//----------------------------------------------------------------------
        

		//----------------------------Getters & Setters-------------------------
		internal string[] RawAssetsList
		{
			get
			{
				// The array itself is returned, not a copy.
				return m_RawAssetsList;
			}

			set
			{
				m_RawAssetsList = value;
			}
		}
		//----------------------------------------------------------------------
	}
}
