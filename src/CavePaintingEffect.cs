/*
 * Sends the camera's world-space view size to a material once, then passes every rendered frame
 * through that material.
 */
using UnityEngine;

public class CavePaintingEffect : MonoBehaviour
{
    [SerializeField]
    private Material _caveMat;

    private void Start()
    {
        Camera cam = this.GetComponent<Camera>();
        // The size is the full view width and height in world units: aspect 1.5 with orthographic
        // size 5 gives (15, 10).
        _caveMat.SetVector("_ScreenDimWorld", new Vector2(cam.aspect, 1) * 2 * cam.orthographicSize);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
        Graphics.Blit(source, destination, _caveMat);
    }
}
