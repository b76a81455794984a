namespace UIManaging
{
    /// <summary>
    /// The window an item is placed as. Each name is the name of an AspectRatio field, which
    /// UIItem looks up by reflection.
    /// </summary>
    public enum uiItemTypes
    {
        windowLeft,
        windowRight,
        windowCentre
    }
}
