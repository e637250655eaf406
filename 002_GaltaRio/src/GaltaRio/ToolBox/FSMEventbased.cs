namespace GaltaRio.ToolBox
{
	/// <summary>
	/// A state machine that its owner steps with GameUpdate; a transition exits the current state
	/// before it enters the next.
	/// </summary>
	public class FSMEventbased<T> where T : class, IState
	{
		private T m_currentState;

		public T CurrentState { get { return m_currentState; } }

		public void TransitionTo(T a_state)
		{
			if (m_currentState != null)
			{
				m_currentState.OnExit();
			}
			m_currentState = a_state;
			if (m_currentState != null)
			{
				m_currentState.OnEnter();
			}
		}

		public void GameUpdate(float a_fDeltaTime)
		{
			if (m_currentState != null)
			{
				m_currentState.OnUpdate(a_fDeltaTime);
			}
		}
	}
}
