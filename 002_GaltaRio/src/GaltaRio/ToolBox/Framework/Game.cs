using System;
using System.Collections.Generic;
using UnityEngine;

namespace GaltaRio.ToolBox.Framework
{
	/// <summary>
	/// The game's state machine over the GameStateBase components of its GameBehaviour's object.
	/// The states are registered, and their Init called once, on first use.
	/// </summary>
	[Serializable]
	public class Game
	{
		public static Game Instance { get; private set; }

		[SerializeField]
		private GameStateBase m_initialState;

		private MonoBehaviour m_behaviour;
		private List<GameStateBase> m_states;
		private GameStateBase m_currentState;

		/// <summary>
		/// The state set in the scene, else the first state on the game object.
		/// </summary>
		public GameStateBase InitialState
		{
			get
			{
				if (m_initialState == null && States.Count > 0)
				{
					return States[0];
				}
				return m_initialState;
			}
		}

		public GameStateBase CurrentState
		{
			get { return m_currentState; }
		}

		internal void Attach(MonoBehaviour a_behaviour)
		{
			Instance = this;
			m_behaviour = a_behaviour;
		}

		private List<GameStateBase> States
		{
			get
			{
				RegisterStates();
				return m_states;
			}
		}

		/// <summary>
		/// On first use: the states on the game object, each initialized once.
		/// </summary>
		private void RegisterStates()
		{
			if (m_states == null)
			{
				m_states = new List<GameStateBase>(m_behaviour.GetComponents<GameStateBase>());
				foreach (GameStateBase l_state in m_states)
				{
					l_state.InitState();
				}
			}
		}

		public T GetRegisteredState<T>() where T : GameStateBase
		{
			return (T)States.Find(a_state => a_state is T);
		}

		public void TransitionTo<T>() where T : GameStateBase
		{
			TransitionTo(GetRegisteredState<T>());
		}

		public void TransitionTo(GameStateBase a_state)
		{
			RegisterStates();
			if (m_currentState != null)
			{
				((IState)m_currentState).OnExit();
			}
			m_currentState = a_state;
			if (m_currentState != null)
			{
				((IState)m_currentState).OnEnter();
			}
		}

		internal void UpdateState(float a_fDeltaTime)
		{
			if (m_currentState != null)
			{
				((IState)m_currentState).OnUpdate(a_fDeltaTime);
			}
		}
	}
}
