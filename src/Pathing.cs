using UnityEngine;

public class Pathing
{
    public static string AppDataPath
    {
        get
        {
            return Application.dataPath;
        }
    }
 
    /// <summary>
    /// iOS reads from dataPath + "/Raw" and Android from the assets entry inside its package.
    /// Every other platform uses the StreamingAssets folder.
    /// </summary>
    public static string AppContentDataUri
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return AppDataPath + "/Raw";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return "jar:file://" + AppDataPath + "!/assets";
            }
            else
            {
                return AppDataPath + "/StreamingAssets";
            }
        }
    }
}
