/*
 * Serializable pairing of a RectTransform with in and out positions and sizes; AspV_UI_Script uses
 * posIn and scaleIn.
 */
using UnityEngine;

[System.Serializable]
public class UI_TweenableItem
{
    public RectTransform item;

    public Vector2 posIn;
    public Vector2 posOut;

    public Vector2 scaleIn;
    public Vector2 scaleOut;
}
