/*
 * Owns the CommandGame instance and forwards to it each incoming message whose top-level command
 * equals CommandDefGame.COMMAND. Init must run before Analytical.
 */
using UnityEngine;

public class CommandMgr : MonoBehaviour
{
	public CommandGame game;

	
	public void Init()
	{
		game = new CommandGame();
		game.Init();
	}

	public void Run(float _time)
	{

	}

	public void Analytical(int _cmd, string _subCmd, object[] _obj)
	{
		if (_cmd == CommandDefGame.COMMAND)
		{
			game.Analytical(_subCmd, _obj);
		}
	}
}
