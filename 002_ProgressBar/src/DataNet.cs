/*
 * Keeps the network state: a connected flag, the last session close type, and the login address
 * and port. The address is read from the GAME_SERVER_IP environment variable, with a fixed
 * fallback.
 */
using UnityEngine;

public class DataNet
{
	private bool isConnect;
	private sbyte sessionCloseType;

    public string loginIP = System.Environment.GetEnvironmentVariable("GAME_SERVER_IP") ?? "203.0.113.10";
    public int loginPort = 26000;

    public void Init()
	{
        sessionCloseType = 0;
    }

	public void Clear()
	{
		// Clear resets only the connected flag; the session close type is kept.
		isConnect = false;
	}

	public void SetIsConnect(bool _isConnect)
	{
		isConnect = _isConnect;
	}
	public bool IsConnect()
	{
		return isConnect;
	}

	public void SaveSessionCloseType(sbyte _type)
	{
		sessionCloseType = _type;
	}

	public sbyte GetSessionCloseType()
	{
		return sessionCloseType;
	}
}
