/*
 * Runs one FSMState at a time. ChangeState exits the current state and enters the new one; the
 * Update, LateUpdate and FixedUpdate calls are passed on to the current state only when it asks
 * for them through its Require flags. With no state set the calls do nothing.
 */
public class FiniteStateMachine
{
	public FSMState CurrentState { get; private set; }

	public void ChangeState(FSMState state)
	{
		if (CurrentState != null)
		{
			CurrentState.Exit();
		}

		CurrentState = state;

		if (CurrentState != null)
		{
			CurrentState.Enter();
		}
	}

	public void Update()
	{
		if (CurrentState != null && CurrentState.RequireUpdate)
		{
			CurrentState.Update();
		}
	}

	public void LateUpdate()
	{
		if (CurrentState != null && CurrentState.RequireLateUpdate)
		{
			CurrentState.LateUpdate();
		}
	}

	public void FixedUpdate()
	{
		if (CurrentState != null && CurrentState.RequireFixedUpdate)
		{
			CurrentState.FixedUpdate();
		}
	}
}
