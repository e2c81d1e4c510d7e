using System.Linq;
using UnityEngine;

/// <summary>
/// Weighted power means over (value, weight) pairs. A negative value keeps its sign, and so does the
/// mean; with weights summing to 0 the mean is 0.
/// </summary>
public static class Math01
{
    public static float RMEXP_Weighted(float exponent, float[] pairs)
    {
        float sum = 0;
        float weights = 0;
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            sum += pairs[i + 1] * Mathf.Sign(pairs[i]) * Mathf.Pow(Mathf.Abs(pairs[i]), exponent);
            weights += pairs[i + 1];
        }
        if (weights == 0)
            return 0;
        float mean = sum / weights;
        return Mathf.Sign(mean) * Mathf.Pow(Mathf.Abs(mean), 1 / exponent);
    }

    //root mean square with every weight 1
    public static float RMQ_Normalized(float[] values)
    {
        return RMEXP_Weighted(2, values.SelectMany(v => new[] { v, 1f }).ToArray());
    }

    public static float RMQ_Normalized_Weighted(float[] pairs)
    {
        return RMEXP_Weighted(2, pairs);
    }
}
