using UnityEngine;

public class CameraSize : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Aspect is height over width, e.g. 1920/1080 = 1.78, giving a size of about 6.2, so the
        // visible width stays constant across screens.
        Camera.main.orthographicSize = (float)Screen.height / Screen.width * 3.48902f;
    }
}
