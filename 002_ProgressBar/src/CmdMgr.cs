/*
 * Routes incoming commands by type: only TYPE_USER reaches the login handler, and other types are
 * dropped.
 */
using UnityEngine;

public class CmdMgr : MonoBehaviour
{

    public CmdLogin login;
    public CmdMgr()
    {
    }

    /// <summary>
    /// Must be called before Analytical, or login is still null.
    /// </summary>
    public void Init()
    {
        login = new CmdLogin();
    }

    public void Destroy()
    {
    }

    public void Analytical(int _cmd, string _subCmd, object[] _obj)
    {
        if (_cmd == (int)CMDType.TYPE_USER)
        {
            login.Analytical(_subCmd, _obj);
        }
    }
}

/// <summary>
/// Top-level command types that CmdMgr routes.
/// </summary>
public enum CMDType
{
    TYPE_USER = 1
}
