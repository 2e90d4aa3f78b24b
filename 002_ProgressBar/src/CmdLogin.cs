/*
 * Handler for user commands, relying entirely on CmdBase's reflection dispatch.
 */
using SteamDWDLL;
using static NetService;

public class CmdLogin : CmdBase
{
    public CmdLogin()
    {
    }
}
