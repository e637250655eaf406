using System;
using UnityEngine;

namespace GaltaRio.ToolBox.Framework
{
	/// <summary>
	/// Holds the game object's Game, makes it the current game on Awake and steps its current
	/// state every frame.
	/// </summary>
	public class GameBehaviour<T> : MonoBehaviour where T : Game
	{
		[SerializeField]
		private T m_game;

		protected void Awake()
		{
			if (m_game == null)
			{
				m_game = Activator.CreateInstance<T>();
			}
			m_game.Attach(this);
		}

		protected void Update()
		{
			m_game.UpdateState(Time.deltaTime);
		}
	}
}
