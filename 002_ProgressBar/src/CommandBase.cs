/*
 * Base for command handlers, with overridable Init and Destroy. Sub-commands are dispatched by
 * name to public methods through reflection.
 */
using System.Reflection;
using SteamDWDLL;
using static NetService;

public class CommandBase
{
    public CommandBase()
    {
        // Because Init is virtual and runs from the base constructor, a subclass override runs
        // before the subclass's own constructor body.
        Init();
    }

    public virtual void Init()
    {
    }

    public virtual void Destroy()
    {
    }

    public void Analytical(string _subCmd, object[] _obj)
    {
        MethodInfo method = this.GetType().GetMethod(_subCmd);
        if (method != null)
        {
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
