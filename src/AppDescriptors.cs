using System;

using UnityEngine;
using UnityEngine.UI; // for accessing Unity Canvas/UI engine.  Video overlays and UI stuff probably will use this
using UnityEngine.SceneManagement;




#region AppGallery_Classes and Structs


// This class contains:  filepath, extension and infotype types
[Serializable]
public class AppGallery_FileType
{
    public string filePath;
    public extensions extension;
    public infoTypes infoType;

    [Serializable]
    public enum extensions {json, png};
    [Serializable]
    public enum infoTypes {Thumbnail, Window, Description};

}


#endregion (AppGallery_Classes and Structs region)
