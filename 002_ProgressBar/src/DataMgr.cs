/*
 * Creates and initialises the SGDataRole store; Init must run before sgDataRole is read.
 */
using UnityEngine;

public class DataMgr
{
	public SGDataRole sgDataRole;

	public void Init()
	{
		sgDataRole = new SGDataRole();
		sgDataRole.Init();
	}
}
