// The game's base of the mine state machine driven by Mine.
/// <summary>
/// One state of a mine. Mine calls Reinit when it enters a state, Execute every unpaused frame
/// and Exit when it leaves; the base versions do nothing (a sleeping mine just waits).
/// </summary>
public abstract class BaseMineState
{
    /// <summary>
    /// The mine this state belongs to.
    /// </summary>
    protected readonly Mine context;

    protected BaseMineState(Mine context)
    {
        this.context = context;
    }

    public virtual void Reinit()
    {
    }

    public virtual void Execute()
    {
    }

    public virtual void Exit()
    {
    }
}
