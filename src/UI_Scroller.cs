using UnityEngine;
using UnityEngine.UI;

public class UI_Scroller : MonoBehaviour
{
    public Scrollbar scrollBar;

    public RectTransform scrollingContent;

    public float scrollingContent_PosYMin;
    public float scrollingContent_PosYMax;

	// Use this for initialization
	void Start ()
    {
        scrollBar.onValueChanged.AddListener(ScrollingContent_Update);
	}

    /// <summary>
    /// Maps the scrollbar value 0..1 to a content Y from the min to the max, e.g. min 100, max 900,
    /// value 0.25 gives 300.
    /// </summary>
    public void ScrollingContent_Update(float value)
    {
        float posY = scrollingContent_PosYMin + ((scrollingContent_PosYMax - scrollingContent_PosYMin)/100) * (value * 100);

        scrollingContent.anchoredPosition = new Vector2(scrollingContent.anchoredPosition.x, posY);
    }
}
