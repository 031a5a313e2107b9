/// <summary>
/// The road's pause menu script: the same pause, registered for the road.
/// </summary>
public class PauseOnRoad : Pause
{
    public static new PauseOnRoad Inst;

    protected override void Awake()
    {
        Inst = this;
    }

    protected override void OnDestroy()
    {
        if (Inst == this)
        {
            Inst = null;
        }
    }
}
