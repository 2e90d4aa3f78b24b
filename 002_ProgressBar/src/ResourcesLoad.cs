/*
 * Defines Init and SaveConfig, both with empty bodies, so calls change nothing.
 */
using UnityEngine;

public class ResourcesLoad
{
    public void Init()
    {


    }

    public void SaveConfig()
    {

    }
}
