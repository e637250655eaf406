namespace GaltaRio.ToolBox
{
	/// <summary>
	/// A state of a state machine: entered, updated every step while current, exited.
	/// </summary>
	public interface IState
	{
		void OnEnter();
		void OnExit();
		void OnUpdate(float a_fDeltaTime);
	}
}
