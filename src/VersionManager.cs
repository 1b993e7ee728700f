/*
 * Holds a fixed version string that GetVersion returns; Init and Destroy are empty.
 */
using UnityEngine;

public class VersionManager 
{
    private string version = "V1.1.5.2";

    public VersionManager()
    {
        Init();
    }

    private void Init()
    {

    }

    public void Destroy()
    {

    }

    public string GetVersion()
    {
        return version;
    }
}
