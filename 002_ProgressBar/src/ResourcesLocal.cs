/*
 * Declares only an Init method with an empty body, so calling it does nothing.
 */
using UnityEngine;

public class ResourcesLocal
{
    public void Init()
    {
    }
}
