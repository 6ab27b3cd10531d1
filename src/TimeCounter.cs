// The game's countdown timer, advanced by hand with the frame time.
/// <summary>
/// Counts a time down: Reset starts it, Elapse advances it, IsElapsed tells when it has run out.
/// A new counter is already elapsed.
/// </summary>
public class TimeCounter
{
    private float timeLeft;

    public bool IsElapsed
    {
        get { return timeLeft <= 0f; }
    }

    public void Reset(float time)
    {
        timeLeft = time;
    }

    public void Elapse(float deltaTime)
    {
        timeLeft -= deltaTime;
    }
}
