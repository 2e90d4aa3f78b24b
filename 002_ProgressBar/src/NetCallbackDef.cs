/// <summary>
/// Names the stages that NetCallbackMgr checks before forwarding parsing and queue draining.
/// </summary>
public class NetCallbackDef
{
    public enum CallbacPhase
    {
        NULL,
        LOGIN,
        GAME,
    };
}
