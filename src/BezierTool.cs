using UnityEngine;

/// <summary>
/// Points along a Bezier curve, for paths set out in Lua.
/// </summary>
public static class BezierTool
{
    /// <summary>
    /// count points of the curve with these control points, t evenly from 0 to 1, both ends
    /// included.
    /// </summary>
    public static Vector3[] GetPath(Vector3[] points, int count)
    {
        Vector3[] path = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            float t = count == 1 ? 0f : i / (float)(count - 1);
            path[i] = GetPoint(points, t);
        }
        return path;
    }

    // De Casteljau: interpolate neighbouring points until one is left.
    private static Vector3 GetPoint(Vector3[] points, float t)
    {
        Vector3[] tmp = (Vector3[])points.Clone();
        for (int n = tmp.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                tmp[i] = tmp[i] * (1f - t) + tmp[i + 1] * t;
            }
        }
        return tmp[0];
    }
}
