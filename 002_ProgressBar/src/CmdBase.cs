/*
 * Base for command handlers: incoming sub-commands are dispatched by name to public methods
 * through reflection. Outgoing messages are wrapped and handed to the login service.
 */
using System.Reflection;
using SteamDWDLL;
using static NetService;

public class CmdBase {
    public CmdBase()
    {
        Init();
    }

    protected void Init()
    {
    }

    public void Destroy() {
    }

    /// <summary>
    /// GetMethod matches only public methods by exact name, and unknown names do nothing. The _obj
    /// array must fit that method's parameters, or Invoke throws.
    /// </summary>
    public void Analytical(string _subCmd, object[] _obj) {
        MethodInfo method = this.GetType().GetMethod(_subCmd);
        if (method != null) {
            method.Invoke(this, _obj);
        }
    }

    protected void SendCmd(IWriteMessage _buff)
    {
        SteamDWDLL.Message _message = new SteamDWDLL.Message(_buff);
        byte[] data = _message.ToBytes();
        LoginService.CurrentService().SendCmd(data);
    }
}
