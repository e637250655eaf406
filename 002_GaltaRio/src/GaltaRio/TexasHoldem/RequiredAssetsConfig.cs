/*
 * Serializable list of asset bundle names; GameConfigLoader joins each to the asset bundle base
 * URL and registers it as a required dependency before starting the required-bundle download.
 */
using System;
using GaltaRio.ToolBox.Services;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	[Serializable]
	public class RequiredAssetsConfig
	{
		//----------------------------Private Variables-------------------------
		[SerializeField]
        [Tooltip ("Required asset list which will be dowlnloaded")]
		string[] m_RequiredAssetList;
		//----------------------------------------------------------------------


		//----------------------------Getters & Setters-------------------------
		internal string[] RequiredAssetList
		{
			get
			{
				// The array itself is returned, and GameConfigLoader iterates it directly.
				return m_RequiredAssetList;
			}

			set
			{
				m_RequiredAssetList = value;
			}
		}
		//----------------------------------------------------------------------
	}
}
