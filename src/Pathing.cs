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
    /// iOS and Android both read from dataPath + "/Raw". Every other platform uses the
    /// StreamingAssets folder.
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
                return AppDataPath + "/Raw";
            }
            else
            {
                return AppDataPath + "/StreamingAssets";
            }
        }
    }
}
