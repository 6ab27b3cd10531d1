// The game's Bezier smoothing of a polyline.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Smooths a polyline with quadratic Bezier arcs: each inner point is the control point of an arc
/// between the middles of its two segments; the curve starts at the first point and ends at the
/// last.
/// </summary>
public class Bezier
{
    private const int samplesPerArc = 16;

    private readonly Vector3[] points;

    public Bezier(Vector3[] points)
    {
        this.points = points ?? new Vector3[0];
    }

    /// <summary>
    /// Points along the curve, `step` apart along it, starting at its first point.
    /// </summary>
    public Vector3[] GetSmoothingPoints(float step)
    {
        List<Vector3> curve = GetCurve();
        List<Vector3> result = new List<Vector3>();
        if (curve.Count == 0)
            return result.ToArray();

        result.Add(curve[0]);
        if (step <= 0f)
            return result.ToArray();

        Vector3 current = curve[0];
        float toNext = step;
        for (int i = 1; i < curve.Count; i++)
        {
            float segment = Vector3.Distance(current, curve[i]);
            while (segment >= toNext)
            {
                current = Vector3.MoveTowards(current, curve[i], toNext);
                result.Add(current);
                segment -= toNext;
                toNext = step;
            }
            toNext -= segment;
            current = curve[i];
        }
        return result.ToArray();
    }

    private List<Vector3> GetCurve()
    {
        List<Vector3> curve = new List<Vector3>();
        if (points.Length < 3)
        {
            curve.AddRange(points);
            return curve;
        }

        curve.Add(points[0]);
        for (int i = 1; i < points.Length - 1; i++)
        {
            Vector3 start = i == 1 ? points[0] : Middle(points[i - 1], points[i]);
            Vector3 end = i == points.Length - 2 ? points[i + 1] : Middle(points[i], points[i + 1]);
            for (int s = 1; s <= samplesPerArc; s++)
                curve.Add(Quadratic(start, points[i], end, (float)s / samplesPerArc));
        }
        return curve;
    }

    private static Vector3 Middle(Vector3 a, Vector3 b)
    {
        return (a + b) / 2f;
    }

    private static Vector3 Quadratic(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1f - t;
        return p0 * (u * u) + p1 * (2f * u * t) + p2 * (t * t);
    }
}
