/// <summary>
/// Encapsulates one of the states of a FSM
/// </summary>
public abstract class FSMState
{
    /// <summary>
    /// The three flags record which per-frame methods the state asks to have called. Only
    /// constructors set them, because the setters are private.
    /// </summary>
    protected FSMState(bool update, bool lateUpdate, bool fixedUpdate)
	{
		RequireUpdate       = update;
		RequireLateUpdate   = lateUpdate;
        RequireFixedUpdate  = fixedUpdate;
	}
	
	/// <summary>
	/// The parameterless form asks for none of the three.
	/// </summary>
	protected FSMState()
		: this(false, false, false)
	{}

	public abstract void Enter();
	public abstract void Update();
	public abstract void LateUpdate();
	public abstract void FixedUpdate();
	public abstract void Exit();
	
	public bool RequireUpdate      { get; private set; }
	public bool RequireLateUpdate  { get; private set; }
	public bool RequireFixedUpdate { get; private set; }
}
