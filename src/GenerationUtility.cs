using UnityEngine;

/// <summary>
/// Noise for the spawn maps, and wrapping of map coordinates.
/// </summary>
public static class GenerationUtility
{
    /// <summary>
    /// Wraps an index into 0..length-1, negative ones too.
    /// </summary>
    public static int mapToArray(int index, int length)
    {
        return ((index % length) + length) % length;
    }

    public static Texture2D generateNoise(int width, int height)
    {
        Texture2D noise = new Texture2D(width, height);
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
            {
                float grey = Random.value;
                noise.SetPixel(x, y, new Color(grey, grey, grey));
            }
        noise.Apply();
        return noise;
    }

    /// <summary>
    /// The noise read bilinearly at zoom size, size/2, ... 1, summed weighted by zoom and scaled back
    /// to 0..1.
    /// </summary>
    public static Texture2D applyTurbulence(Texture2D noise, int size)
    {
        Texture2D turbulence = new Texture2D(noise.width, noise.height);
        float weights = 0;
        for (int zoom = size; zoom >= 1; zoom /= 2)
            weights += zoom;

        for (int x = 0; x < noise.width; x++)
            for (int y = 0; y < noise.height; y++)
            {
                float value = 0;
                for (int zoom = size; zoom >= 1; zoom /= 2)
                    value += smoothNoise(noise, x / (float)zoom, y / (float)zoom) * zoom;
                value /= weights;
                turbulence.SetPixel(x, y, new Color(value, value, value));
            }
        turbulence.Apply();
        return turbulence;
    }

    private static float smoothNoise(Texture2D noise, float x, float y)
    {
        int x0 = Mathf.FloorToInt(x);
        int y0 = Mathf.FloorToInt(y);
        float fx = x - x0;
        float fy = y - y0;
        int x1 = mapToArray(x0 + 1, noise.width);
        int y1 = mapToArray(y0 + 1, noise.height);
        x0 = mapToArray(x0, noise.width);
        y0 = mapToArray(y0, noise.height);

        float bottom = Mathf.Lerp(noise.GetPixel(x0, y0).r, noise.GetPixel(x1, y0).r, fx);
        float top = Mathf.Lerp(noise.GetPixel(x0, y1).r, noise.GetPixel(x1, y1).r, fx);
        return Mathf.Lerp(bottom, top, fy);
    }
}
