using UnityEngine;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// A state of the Game: a component of the game object. Init runs once when the game
	/// registers it; OnEnter and OnExit on transitions; OnUpdate each frame while current.
	/// </summary>
	public abstract class GameStateBase : MonoBehaviour, IState
	{
		internal void InitState()
		{
			Init();
		}

		protected virtual void Init()
		{
		}

		protected virtual void OnEnter()
		{
		}

		protected virtual void OnExit()
		{
		}

		protected virtual void OnUpdate(float a_fDeltaTime)
		{
		}

		void IState.OnEnter()
		{
			OnEnter();
		}

		void IState.OnExit()
		{
			OnExit();
		}

		void IState.OnUpdate(float a_fDeltaTime)
		{
			OnUpdate(a_fDeltaTime);
		}
	}
}
