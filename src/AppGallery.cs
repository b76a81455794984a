/*
 * Serializable record for one gallery app: its bundle name, thumbnail and popup window sprites,
 * title, description and website text, plus the icon's RectTransform, Image and script once the
 * icon is instantiated.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AppGallery
{
    public string name;
    public float size;
    public RectTransform rectTransform;
    public Image image;

    public Sprite thumbnail
    {
        get { return sprite_Thumbnail; }
        set { sprite_Thumbnail = value; }
    }

    private Sprite sprite_Thumbnail;


    public Sprite window
    {
        get { return sprite_Window; }
        set { sprite_Window = value; }
    }

    private Sprite sprite_Window;

    public string title;
    public string description;
    public string website;

    public AspV_AppIcon_Script script;
}
