using UnityEngine;
using UnityEngine.UI;

public class WebcamFeed_Script : MonoBehaviour
{
    // HOLD WEBCAM TEXTURE
    private WebCamTexture webcamFeed_Texture;

    // HOLD RAW IMAGE VALUES
    public RawImage ui_WebcamImage;

    // Use this for initialization
    void Start()
    {
        Camera_Start();
    }

    void OnDestroy()
    {
        // STOP THE CAMERA FEED, SO THE DEVICE IS RELEASED WHEN THE SCENE GOES
        if (webcamFeed_Texture != null)
        {
            webcamFeed_Texture.Stop();
        }
    }

    private bool Camera_Start()
    {
        try
        {
            // START THE CAMERA FEED AND SHOW IT IN THE RAW IMAGE
            webcamFeed_Texture = new WebCamTexture(1280, 720, 1);
            webcamFeed_Texture.Play();
            ui_WebcamImage.texture = webcamFeed_Texture;
            // Returns whether the feed started playing. Start ignores the result.
            return webcamFeed_Texture.isPlaying;
        }
        catch (System.Exception)
        {
            // QUIT WHEN THE CAMERA CAN'T BE STARTED
            Application.Quit();
            return false;
        }
    }
}
