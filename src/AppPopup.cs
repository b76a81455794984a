/*
 * Serializable set of references to one popup's Image, RectTransform and Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AppPopup
{

    public string name;
    public Image image;
    public RectTransform rectTransform;
    public Text textTitle;
    public Text textDescription;
    public Text textWebsite;

    
}
