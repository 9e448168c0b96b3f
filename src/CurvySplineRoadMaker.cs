/*
 * Builds a flat strip along the spline, roadWidth wide and centred on it: the belt surfaces and the
 * road under them. The spline is sampled at the TFs of the Extrusion mode; at each sample the strip
 * runs across the point direction (pointDirectionType) and the spline's up. The texture repeats every
 * textureUnitSize units, x along the strip and y across it (swapped for a vertical repeat), and a
 * strip over the whole of a closed spline joins its ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurvySplineRoadMaker : CurvySplineMeshMaker
{
    public float roadWidth = 1f;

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

        bool closed = CheckClose();
        int count = meshSegmentPointTfs.Count;
        if (count < 2)
        {
            return;
        }
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = Interpolate(targetCurvySpline, meshSegmentPointTfs[i], useWorldPosition);
        }
        if (closed)
        {
            points[count - 1] = points[0];
        }
        Vector3 up = useWorldPosition ? worldUpDirection : Vector3.up;

        int side = normalDirection == NormalDirection.Both ? 2 : 1;
        Vector3[] vertices = new Vector3[count * 2 * side];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector3[] normals = new Vector3[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        float halfWidth = roadWidth * 0.5f;
        float distance = 0f;
        for (int i = 0; i < count; i++)
        {
            if (i > 0)
            {
                distance += Vector3.Distance(points[i - 1], points[i]);
            }
            float widthScale;
            Vector3 forward = GetPointDirection(points, i, closed, out widthScale);
            Vector3 right = Vector3.Cross(up, forward).normalized;
            vertices[i * 2] = points[i] - right * halfWidth * widthScale;
            vertices[i * 2 + 1] = points[i] + right * halfWidth * widthScale;
            float u = distance / textureUnitSize.x + textureUVOffset.x;
            uv[i * 2] = new Vector2(u, textureUVOffset.y);
            uv[i * 2 + 1] = new Vector2(u, roadWidth / textureUnitSize.y + textureUVOffset.y);
            Vector3 normal = normalDirection == NormalDirection.Back ? -up : up;
            normals[i * 2] = normal;
            normals[i * 2 + 1] = normal;
            tangents[i * 2] = new Vector4(forward.x, forward.y, forward.z, -1f);
            tangents[i * 2 + 1] = tangents[i * 2];
        }
        if (closed)
        {
            // The last pair is the first pair again, so the strip has no gap where it joins.
            vertices[count * 2 - 2] = vertices[0];
            vertices[count * 2 - 1] = vertices[1];
        }

        List<int> triangles = new List<int>();
        AddStripTriangles(triangles, 0, count, normalDirection == NormalDirection.Back);
        if (side == 2)
        {
            // Both sides: a second set of vertices facing down.
            int offset = count * 2;
            for (int i = 0; i < offset; i++)
            {
                vertices[offset + i] = vertices[i];
                uv[offset + i] = uv[i];
                normals[offset + i] = -normals[i];
                tangents[offset + i] = tangents[i];
            }
            AddStripTriangles(triangles, offset, count, true);
        }
        SetMesh(gameObject.name + "_road", vertices, uv, normals, tangents, triangles);
    }

    /// <summary>
    /// Two triangles for each step of the strip; they face the spline's up unless reversed.
    /// </summary>
    static void AddStripTriangles(List<int> triangles, int offset, int count, bool reverse)
    {
        for (int i = 0; i < count - 1; i++)
        {
            int left = offset + i * 2;
            int right = left + 1;
            int nextLeft = left + 2;
            int nextRight = left + 3;
            if (reverse)
            {
                triangles.AddRange(new int[] { left, right, nextLeft, right, nextRight, nextLeft });
            }
            else
            {
                triangles.AddRange(new int[] { left, nextLeft, right, right, nextLeft, nextRight });
            }
        }
    }

    /// <summary>
    /// Direction of the strip at sample i. PointDirection: towards the next sample;
    /// CaculateDirection: from the previous sample to the next; TangentDirection: the spline's
    /// tangent; AverageTangentDirection and Spline: halfway between the incoming and the outgoing
    /// direction, with the strip widened at a corner (widthScale) so that it keeps its width along
    /// both sides. On a closed strip the two ends see each other's neighbours.
    /// </summary>
    Vector3 GetPointDirection(Vector3[] points, int i, bool closed, out float widthScale)
    {
        widthScale = 1f;
        int last = points.Length - 1;
        Vector3 toNext;
        Vector3 fromPrevious;
        if (i < last)
        {
            toNext = points[i + 1] - points[i];
        }
        else
        {
            toNext = closed ? points[1] - points[0] : points[i] - points[i - 1];
        }
        if (i > 0)
        {
            fromPrevious = points[i] - points[i - 1];
        }
        else
        {
            fromPrevious = closed ? points[last] - points[last - 1] : toNext;
        }

        Vector3 direction;
        switch (pointDirectionType)
        {
            case PointDirectionType.PointDirection:
                direction = toNext;
                break;
            case PointDirectionType.CaculateDirection:
                direction = toNext + fromPrevious;
                break;
            case PointDirectionType.AverageTangentDirection:
            case PointDirectionType.Spline:
                direction = toNext.normalized + fromPrevious.normalized;
                if (direction.sqrMagnitude > 1e-10f && toNext.sqrMagnitude > 1e-10f)
                {
                    // cos of half the turn at this sample
                    float halfTurnCos = Vector3.Dot(direction.normalized, toNext.normalized);
                    widthScale = 1f / Mathf.Max(halfTurnCos, 0.25f);
                }
                break;
            default:
                direction = Vector3.zero;
                break;
        }
        if (direction.sqrMagnitude < 1e-10f)
        {
            float tf = closed && i == last ? meshSegmentPointTfs[0] : meshSegmentPointTfs[i];
            direction = GetTangent(targetCurvySpline, tf);
            if (useWorldPosition)
            {
                direction = GetWorldDirection(targetCurvySpline, direction);
            }
        }
        return direction.normalized;
    }
}
