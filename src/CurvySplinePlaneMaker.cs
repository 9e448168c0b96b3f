/*
 * Builds a flat plane filling the outline of the spline (a background or floor): the spline is
 * sampled at the TFs of the Extrusion mode and the outline is cut into triangles. The plane faces
 * the side from which the outline runs clockwise (Front), the other side (Back) or both. The
 * texture repeats every textureUnitSize units over the plane's two main axes (x and y for a plane
 * facing z), so a mover can scroll it by the distance moved divided by textureUnitSize.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurvySplinePlaneMaker : CurvySplineMeshMaker
{
    public override void UpdateMesh()
    {
        if (targetCurvySpline == null || targetMeshFilter == null)
        {
            return;
        }
        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ref ExtrusionParameter, FromTF, ToTF))
        {
            return;
        }

        List<Vector3> outline = new List<Vector3>();
        for (int i = 0; i < meshSegmentPointTfs.Count; i++)
        {
            Vector3 point = Interpolate(targetCurvySpline, meshSegmentPointTfs[i], useWorldPosition);
            if (outline.Count == 0 || (point - outline[outline.Count - 1]).sqrMagnitude > 1e-8f)
            {
                outline.Add(point);
            }
        }
        // The end of a closed spline is its start again.
        if (outline.Count > 1 && (outline[0] - outline[outline.Count - 1]).sqrMagnitude <= 1e-8f)
        {
            outline.RemoveAt(outline.Count - 1);
        }
        if (outline.Count < 3)
        {
            Debug.LogError("Plane Need 3 Points At Least", this.gameObject);
            return;
        }

        Vector3 normal = GetOutlineNormal(outline);
        if (normal == Vector3.zero)
        {
            normal = useWorldPosition ? worldUpDirection : Vector3.up;
        }
        Vector3 axisU;
        Vector3 axisV;
        GetPlaneAxes(normal, out axisU, out axisV);

        int count = outline.Count;
        int side = normalDirection == NormalDirection.Both ? 2 : 1;
        Vector3[] vertices = new Vector3[count * side];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector3[] normals = new Vector3[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector2[] flat = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            flat[i] = new Vector2(Vector3.Dot(outline[i], axisU), Vector3.Dot(outline[i], axisV));
            for (int s = 0; s < side; s++)
            {
                int index = s * count + i;
                bool back = s == 1 || normalDirection == NormalDirection.Back;
                vertices[index] = outline[i];
                uv[index] = new Vector2(flat[i].x / textureUnitSize.x + textureUVOffset.x, flat[i].y / textureUnitSize.y + textureUVOffset.y);
                normals[index] = back ? -normal : normal;
                tangents[index] = new Vector4(axisU.x, axisU.y, axisU.z, -1f);
            }
        }

        List<int> fill = Triangulate(flat);
        List<int> triangles = new List<int>();
        for (int s = 0; s < side; s++)
        {
            bool back = s == 1 || normalDirection == NormalDirection.Back;
            Vector3 facing = back ? -normal : normal;
            for (int t = 0; t + 2 < fill.Count; t += 3)
            {
                int a = fill[t] + s * count;
                int b = fill[t + 1] + s * count;
                int c = fill[t + 2] + s * count;
                // A triangle faces the side its vertices run clockwise from.
                if (Vector3.Dot(Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]), facing) < 0)
                {
                    int swap = b;
                    b = c;
                    c = swap;
                }
                triangles.Add(a);
                triangles.Add(b);
                triangles.Add(c);
            }
        }
        SetMesh(gameObject.name + "_plane", vertices, uv, normals, tangents, triangles);
    }

    /// <summary>
    /// Normal of the outline's plane (Newell's method), pointing to the side from which the
    /// outline runs clockwise; zero for an outline without area.
    /// </summary>
    static Vector3 GetOutlineNormal(List<Vector3> outline)
    {
        Vector3 normal = Vector3.zero;
        for (int i = 0; i < outline.Count; i++)
        {
            Vector3 current = outline[i];
            Vector3 next = outline[(i + 1) % outline.Count];
            normal.x += (current.y - next.y) * (current.z + next.z);
            normal.y += (current.z - next.z) * (current.x + next.x);
            normal.z += (current.x - next.x) * (current.y + next.y);
        }
        return normal.sqrMagnitude < 1e-12f ? Vector3.zero : normal.normalized;
    }

    /// <summary>
    /// The two world or local axes the plane spreads most along: x and z for a plane facing y,
    /// x and y for one facing z, z and y for one facing x.
    /// </summary>
    static void GetPlaneAxes(Vector3 normal, out Vector3 axisU, out Vector3 axisV)
    {
        float x = Mathf.Abs(normal.x);
        float y = Mathf.Abs(normal.y);
        float z = Mathf.Abs(normal.z);
        if (y >= x && y >= z)
        {
            axisU = Vector3.right;
            axisV = Vector3.forward;
        }
        else if (z >= x)
        {
            axisU = Vector3.right;
            axisV = Vector3.up;
        }
        else
        {
            axisU = Vector3.forward;
            axisV = Vector3.up;
        }
    }

    /// <summary>
    /// Cuts a simple polygon (convex or not) into triangles by clipping its ears; returns three
    /// point indices per triangle.
    /// </summary>
    static List<int> Triangulate(Vector2[] points)
    {
        List<int> result = new List<int>();
        List<int> remain = new List<int>();
        float area = 0f;
        for (int i = 0; i < points.Length; i++)
        {
            remain.Add(i);
            Vector2 current = points[i];
            Vector2 next = points[(i + 1) % points.Length];
            area += current.x * next.y - next.x * current.y;
        }
        float turn = area >= 0 ? 1f : -1f;
        while (remain.Count > 3)
        {
            bool clipped = false;
            for (int i = 0; i < remain.Count; i++)
            {
                int a = remain[(i + remain.Count - 1) % remain.Count];
                int b = remain[i];
                int c = remain[(i + 1) % remain.Count];
                if (Cross(points[a], points[b], points[c]) * turn <= 0f)
                {
                    continue;
                }
                bool inside = false;
                for (int j = 0; j < remain.Count && !inside; j++)
                {
                    int p = remain[j];
                    inside = p != a && p != b && p != c && InTriangle(points[p], points[a], points[b], points[c]);
                }
                if (inside)
                {
                    continue;
                }
                result.Add(a);
                result.Add(b);
                result.Add(c);
                remain.RemoveAt(i);
                clipped = true;
                break;
            }
            if (!clipped)
            {
                // A self-crossing or flat outline has no ear left: fill the rest as a fan.
                break;
            }
        }
        for (int i = 1; i + 1 < remain.Count; i++)
        {
            result.Add(remain[0]);
            result.Add(remain[i]);
            result.Add(remain[i + 1]);
        }
        return result;
    }

    static float Cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
    {
        float ab = Cross(a, b, p);
        float bc = Cross(b, c, p);
        float ca = Cross(c, a, p);
        return (ab >= 0 && bc >= 0 && ca >= 0) || (ab <= 0 && bc <= 0 && ca <= 0);
    }
}
