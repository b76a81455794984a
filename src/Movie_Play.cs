using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Movie play.
/// </summary>
public class Movie_Play : MonoBehaviour
{
    // HOLD BOOL VALUES
    public bool movieTexture_CanPlay;

    // HOLD RAW IMAGE VALUES
    public RawImage rawImage;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Empty Update, which Unity still calls every frame.
    /// </summary>
    void Update()
    {

    }
}
