/*
 * On Awake, fits the orthographic camera to the background sprite's height and publishes half the
 * visible width and height to GameManager.screenSize.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ResizeCamera : MonoBehaviour
{
    public SpriteRenderer bgResize;

    private Camera mCamera;

    void Awake()
    {
        mCamera = GetComponent<Camera>();
        Resize();
    }

    void Resize()
    {
        var size = bgResize.bounds.size;

        float height = size.y;

        float screenWidth = height * mCamera.aspect;

        mCamera.orthographicSize = height / 2;

        Vector3 v = mCamera.transform.position;
        float bottomSpriteY = bgResize.transform.position.y - (size.y / 2);

        // Example: a sprite centred at y=2 with height 10 gives bottomSpriteY=-3 and
        // orthographicSize 5. Then (3-5)*-1=2, which puts the camera at the sprite's centre.
        float bottomScreenY = Mathf.Abs(bottomSpriteY) - mCamera.orthographicSize;
        bottomScreenY = bottomScreenY * Mathf.Sign(bottomSpriteY);
        mCamera.transform.position = new Vector3(bgResize.transform.position.x, bottomScreenY, v.z);
        GameManager.screenSize = new Vector3(screenWidth / 2, height / 2, 0);
    }
  
}
