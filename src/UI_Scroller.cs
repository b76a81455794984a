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
    /// Maps the scrollbar value 0..1 to a content Y offset, e.g. min 0, max 800, value 0.25 gives
    /// 200.
    /// </summary>
    public void ScrollingContent_Update(float value)
    {
        // Only the span max minus min is used, so the offset starts at 0 rather than at the min
        // value.
        float posY = ((scrollingContent_PosYMax - scrollingContent_PosYMin)/100) * (value * 100);

        scrollingContent.anchoredPosition = new Vector2(scrollingContent.anchoredPosition.x, posY);
    }
}
