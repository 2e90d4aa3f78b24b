namespace SteamDWDLL
{
    /// <summary>
    /// A message read from the server; each one decodes its body in its constructor.
    /// </summary>
    public interface IReadMessage
    {
    }
}
