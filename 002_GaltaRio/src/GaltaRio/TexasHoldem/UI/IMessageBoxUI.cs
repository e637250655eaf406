using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// A message box on screen; Dispose closes it.
	/// </summary>
	public interface IMessageBoxUI : IDisposable
	{
		Sprite TitleImage { set; }
		string Title { set; }
		string Message { set; }
	}
}
