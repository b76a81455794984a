using UnityEngine;

public class UI_Canvas_Script : MonoBehaviour
{
    // ASSIGN THE OBJECT'S CANVAS COMPONENT
    public Canvas canvas;

    // HOLD THE CANVAS LAYER
    public bool changeSortinglayer;
    public string sortingLayer;

    // Use this for initialization
    void Start()
    {
        // ASSIGN THE CANVAS LAYER
        if (changeSortinglayer)
        {
            // Applied once at start. Later changes to the field have no effect.
            canvas.sortingLayerName = sortingLayer;
        }
    }
}
