using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class CurvySplineMeshMaker : MonoBehaviour
{
    [SerializeField] Mesh saveedMesh;
    [SerializeField] protected string meshInfo;
    public MeshFilter targetMeshFilter = null;
    private MeshRenderer _meshRenderer;
    public bool useWorldPosition = false;
    public float GetTextureTiling
    {
        get
        {
            if (_meshRenderer == null)
                _meshRenderer = GetComponent<MeshRenderer>();
            if (_meshRenderer.sharedMaterial == null) return 1;
            if (uvRepeatDirection == UVRepeatDirection.Horizontal)
            {
                return _meshRenderer.sharedMaterial.mainTextureScale.x;
            }
            else
            {
                return _meshRenderer.sharedMaterial.mainTextureScale.y;
            }
        }
    }
    public CurvySpline targetCurvySpline = null;
    public PointDirectionType pointDirectionType = PointDirectionType.Spline;
    public NormalDirection normalDirection = NormalDirection.Front;

    public UVRepeatDirection uvRepeatDirection = UVRepeatDirection.Horizontal;
    [Range(0.001f, 1f)]
    public float caculateStepMaxDistance = .1f;

    public Vector2 textureUnitSize = Vector2.one;
    public Vector2 textureUVOffset = Vector2.zero;

    [Header("编辑时实时更新")]
    public bool autoInEditRefresh = false;

    public bool meshColliderFlag = true;
    [Range(0f, 1f)]
    public float FromTF = 0f;

    [Range(0f, 1f)]
    public float ToTF = 1f;

    public bool CheckClose()
    {
        return targetCurvySpline.IsClosed && this.FromTF == 0 && this.ToTF == 1;
    }
    public MeshSegmentExtrusion Extrusion = MeshSegmentExtrusion.SegmentPoint;

    public float ExtrusionParameter = 1f;

    public List<float> meshSegmentPointTfs = new List<float>();

    public Vector3 worldUpDirection
    {
        get
        {
            return targetCurvySpline.transform.up;
        }
    }
    public Vector3 worldRightDirection
    {
        get
        {
            return targetCurvySpline.transform.right;
        }
    }
    public virtual void Reset()
    {
        GetRequireComponent();
    }
    [ContextMenu("GetRequireComponent")]
    public virtual void GetRequireComponent()
    {
        if (targetMeshFilter == null || targetMeshFilter.gameObject != this.gameObject)
        {
            targetMeshFilter = this.gameObject.GetComponent<MeshFilter>();
        }
        if (targetCurvySpline == null || targetCurvySpline.gameObject != this.gameObject && this.gameObject.GetComponent<CurvySpline>())
        {
            targetCurvySpline = this.gameObject.GetComponent<CurvySpline>();
        }
    }

    // Use this for initialization
    public virtual void Start()
    {
        if (targetMeshFilter != null && targetMeshFilter.sharedMesh == null)
        {
            UpdateMesh();
        }
        if (targetCurvySpline != null)
            targetCurvySpline.enabled = false;
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    public void CheckInEditAndUpdate()
    {
        if (CheckInEdit())
            UpdateMesh();
    }
    bool CheckInEdit()
    {
        bool inedit =
#if UNITY_EDITOR
true;
#else
        false;
#endif
        return inedit;
    }
    /// <summary>
    /// 设置Mesh
    /// </summary>
    public virtual void SetMesh(Mesh targetMesh)
    {
        if (targetMesh != null)
        {
            this.meshInfo = string.Format("{0} verts, {1} tris", targetMesh.vertexCount, targetMesh.triangles.Length / 3);
        }
        else
        {
            this.meshInfo = string.Format("{0} verts, {1} tris", 0, 0);
        }
        if (!Application.isPlaying && saveedMesh != null && targetMesh != null)
        {
            saveedMesh.Clear();
            saveedMesh.vertices = targetMesh.vertices;
            saveedMesh.uv = targetMesh.uv;
            saveedMesh.tangents = targetMesh.tangents;
            saveedMesh.triangles = targetMesh.triangles;
            saveedMesh.normals = targetMesh.normals;
            targetMesh = saveedMesh;
            targetMeshFilter.sharedMesh = saveedMesh;
        }
        else
        {
            targetMeshFilter.sharedMesh = targetMesh;
        }
        if (meshColliderFlag)
        {
            MeshCollider collider = gameObject.GetComponent<MeshCollider>();
            if (collider == null)
            {
                collider = gameObject.AddComponent<MeshCollider>();
            }
            collider.sharedMesh = targetMeshFilter.sharedMesh;
        }
    }

    /// <summary>
    /// Repeats the uv as uvRepeatDirection says, then sets a new mesh made of these parts (normals
    /// only with a normal direction).
    /// </summary>
    protected void SetMesh(string meshName, Vector3[] vertices, Vector2[] uv, Vector3[] normals, Vector4[] tangents, List<int> triangles)
    {
        CheckUvRepeation(ref uv, uvRepeatDirection);

        Mesh mesh = new Mesh();
        mesh.name = meshName;
        mesh.vertices = vertices;
        mesh.uv = uv;
        if (normalDirection != NormalDirection.None)
        {
            mesh.normals = normals;
        }
        mesh.tangents = tangents;
        mesh.triangles = triangles.ToArray();
        SetMesh(mesh);
    }
    public virtual void UpdateMesh()
    {
    }
    public void SetTOSplineTransformInfo()
    {
        if (targetCurvySpline != null && targetCurvySpline.gameObject != this.gameObject)
        {
            Vector3 destPos = targetCurvySpline.gameObject.transform.position;
            this.gameObject.transform.position = destPos;
            this.gameObject.transform.rotation = targetCurvySpline.gameObject.transform.rotation;
            this.gameObject.transform.parent = targetCurvySpline.gameObject.transform.parent;
            this.gameObject.transform.localScale = targetCurvySpline.gameObject.transform.localScale;
        }
    }
    public Vector3 GetPosition(CurvySpline spline, Transform targetTransform)
    {
        return targetTransform.localPosition;
    }
    public Vector3 GetWorldPosition(CurvySpline spline, Vector3 segmentPosition)
    {
        return spline.transform.TransformPoint(segmentPosition);
    }
    public Vector3 GetWorldDirection(CurvySpline spline, Vector3 segmentDirection)
    {
        return spline.transform.TransformDirection(segmentDirection);
    }
    public Vector3 GetLocalPosition(CurvySpline spline, Vector3 segmentPosition)
    {
        return spline.transform.InverseTransformPoint(segmentPosition);
    }
    public Vector3 GetLocalDirection(CurvySpline spline, Vector3 segmentDirection)
    {
        return spline.transform.InverseTransformDirection(segmentDirection);
    }
    public Vector3 Interpolate(CurvySpline spline, float tf, bool useWorldPosition = false)
    {
       return useWorldPosition? CurvySplineAdapter.WorldPosition(spline, tf) : CurvySplineAdapter.LocalPosition(spline, tf);
    }
    /// <summary>
    /// tf里面的Tangent
    /// </summary>
    public static Vector3 GetTangent(CurvySpline spline, float tf)
    {
       return CurvySplineAdapter.TfToForward(spline, tf);
    }
    public bool GetSegmentPointTfWithCheckError(CurvySpline sectionSpline, ref List<float> meshSegmentPointTfs, MeshSegmentExtrusion Extrusion, ref float ExtrusionParameter, float FromTF, float ToTF)
    {
        bool result = false;
        CurvySplineAdapter.ForceRefresh(sectionSpline);
        if (sectionSpline.ControlPointCount < 2 || FromTF >= ToTF)
        {
            Debug.LogError("Point Count Limit Large Than 1", this.gameObject);
            result = true;
        }

        if (Extrusion != MeshSegmentExtrusion.Custom)
        {
            meshSegmentPointTfs = GetSegmentPointTf(sectionSpline, Extrusion, ref ExtrusionParameter, FromTF, ToTF);
        }

        if (meshSegmentPointTfs.Count == 0)
        {
            Debug.LogError("Error Tf Range Or ExtrusionParameter", this.gameObject);
            result = true;
        }
        return result;
    }
    /// <summary>
    /// 获取分段点
    /// </summary>
    /// <param name="Spline"></param>
    /// <param name="Extrusion"></param>
    /// <param name="ExtrusionParameter">Fixed F: f length; Fixed Distance: distance in world units; Adaptive: min angle</param>
    /// <param name="FromTF"></param>
    /// <param name="ToTF"></param>
    public List<float> GetSegmentPointTf(CurvySpline Spline, MeshSegmentExtrusion Extrusion, ref float ExtrusionParameter, float FromTF = 0, float ToTF = 1)
    {


        FromTF = Mathf.Clamp01(FromTF);
        ToTF = Mathf.Clamp01(ToTF);
        List<float> newtfs = new List<float>();
        if (FromTF < ToTF)
        {
            if (Extrusion != MeshSegmentExtrusion.SegmentPoint && ExtrusionParameter <= 0)
            {
                return newtfs;
            }
            float tF = FromTF;
            float dist;
            switch (Extrusion)
            {
                case MeshSegmentExtrusion.FixedF:
                    #region 按间隔分
                    while (tF < ToTF)
                    {
                        newtfs.Add(tF);
                        tF += ExtrusionParameter;
                    }
                    #endregion
                    break;
                case MeshSegmentExtrusion.FixedDistance:
                    #region 按距离分
                    dist = Spline.TFToDistance(FromTF);
                    tF = Spline.DistanceToTF(dist);
                    while (tF < ToTF)
                    {
                        newtfs.Add(tF);
                        dist += ExtrusionParameter;
                        tF = Spline.DistanceToTF(dist);
                    }
                    #endregion
                    break;
                case MeshSegmentExtrusion.Adaptive:
                    #region 按角度分
                    //根据角度算，以距离模拟角度，误差计算适用于太敏感的平滑度问题
                    //相似三角形计算
                    if (ExtrusionParameter < 0.1f)
                    {
                        ExtrusionParameter = 0.1f;
                    }
                    int direction = 1;//方向为1
                    while (tF < ToTF)
                    {
                        newtfs.Add(tF);
                        MoveByAngle(Spline, ref tF, ref direction, ExtrusionParameter, CurvyClamping.Clamp, 0.005f);
                    }
                    #endregion
                    break;
                case MeshSegmentExtrusion.SegmentPoint:

                    #region 按节点向前向后插值
                    AddSegmentPointTf(Spline, ExtrusionParameter, ToTF, newtfs, tF, 0);
                    #endregion

                    break;
                case MeshSegmentExtrusion.SegmentPointWithTwoNear:
                    AddSegmentPointTf(Spline, ExtrusionParameter, ToTF, newtfs, tF,2);
                    break;
                case MeshSegmentExtrusion.SegmentPointWithFourNear:
                    AddSegmentPointTf(Spline, ExtrusionParameter, ToTF, newtfs, tF,4);
                    break;
            }

            if (newtfs.Count > 0 && !Mathf.Approximately(newtfs[newtfs.Count - 1], ToTF))
            {
                newtfs.Add(ToTF);
            }
        }
        return newtfs;
    }
    private static float AddSegmentPointTf(CurvySpline Spline, float ExtrusionParameter, float ToTF, List<float> tfs, float tf,int nearCount)
    {
        tfs.Add(tf);
        {
            nearCount /= 2;
            //最后一个决定的
            ExtrusionParameter /= Spline.Length;
            List<float> pointTfs = new List<float>();
            pointTfs.Add(tf);
            for (int i = 0; i < Spline.Segments.Count; i++)
            {

                float segmentTf = Spline.Segments[i].TF;
                if (IsInRangeWithoutFrom(segmentTf, tf, ToTF))
                {
                    pointTfs.Add(segmentTf);
                }
            }
            for (int i = 0; i < pointTfs.Count; i++)
            {
                if (nearCount >= 0)
                {
                    {
                        for (int m = -nearCount; m <= nearCount; m++)
                        {
                            float nearTf = pointTfs[i] + m * ExtrusionParameter;
                            if (IsInRangeWithoutFrom(nearTf, tf, ToTF))
                            {
                                tf = nearTf;
                                tfs.Add(tf);
                            }
                        }
                    }
                }
                else
                {
                    float pointTf = pointTfs[i];
                    if (IsInRangeWithoutFrom(pointTf, tf, ToTF))
                    {
                        tf = pointTf;
                        tfs.Add(tf);
                    }
                }
            }
            if (nearCount >= 0)
            {
               
                for (int m = -nearCount; m <= nearCount; m++)
                {
                    float nearTf = ToTF + m * ExtrusionParameter;
                    if (IsInRangeWithoutFrom(nearTf, tf, ToTF))
                    {
                        tf = nearTf;
                        tfs.Add(tf);
                    }
                }
            }
        }

        return tf;
    }
    static bool IsInRangeWithoutFrom(float value, float from, float to)// 目前只能point上面
    {
        return from < value && value <= to;
    }
    public static void CheckUvRepeation(ref Vector2[] uv, UVRepeatDirection targetDirection, UVRepeatDirection oldUvRepeatDiretion = UVRepeatDirection.Horizontal)
    {
        if (targetDirection != oldUvRepeatDiretion)
        {
            SwapUv(ref uv);
        }
    }
    public static void SwapUv(ref Vector2[] uv)
    {
        float value;
        Vector2 temp = Vector2.zero;
        for (int i = 0; i < uv.Length; i++)
        {
            temp = uv[i];
            value = temp.x;
            temp.x = temp.y;
            temp.y = value;
            uv[i] = temp;
        }
    }
    /// <summary>
    /// 返回方向向量(考虑clamp的情况）
    /// </summary>
    /// <param name="spline"></param>
    /// <param name="tf"></param>
    /// <param name="direction"></param>
    /// <param name="angle">角度</param>
    /// <param name="clamping"></param>
    /// <param name="stepSize"></param>
    /// <returns></returns>
    private Vector3 MoveByAngle(CurvySpline spline, ref float tf, ref int direction, float angle, CurvyClamping clamping, float stepSize)
    {
        if (clamping == CurvyClamping.PingPong)
        {
            Debug.LogError("CurvySplineBase.MoveByAngle: PingPong clamping isn't supported!");
            return Vector3.zero;
        }
        stepSize = Mathf.Max(0.0001f, stepSize);
        float oldtf = tf;
        Vector3 startTangent = GetTangent(spline, tf);
        Vector3 currentTangent = Vector3.zero;
        float prevAngle = 0;
        int MaxLoop = 10000;
        while (MaxLoop-- > 0)
        {
            tf = tf + stepSize * direction;
            if (tf > 1)
            {
                if (clamping == CurvyClamping.Loop)
                    tf = tf - 1;
                else
                {
                    tf = 1;
                    return Interpolate(spline, 1, false);
                }
            }
            else if (tf < 0)
            {
                if (clamping == CurvyClamping.Loop)
                    tf = tf + 1;
                else
                {
                    tf = 0;
                    return Interpolate(spline, 0, false);
                }
            }

            currentTangent = GetTangent(spline, tf);
            float currentAngle = Vector3.Angle(startTangent, currentTangent);
            if (currentAngle >= angle)
            {
                if (spline.Interpolation != CurvyInterpolation.Linear)
                    tf = Mathf.Lerp(tf - stepSize * direction, tf, (angle - prevAngle) / (currentAngle - prevAngle));
                return Interpolate(spline, tf, false);
            }
            prevAngle = currentAngle;
        }
        return Vector3.zero;
    }
    #region 合并Mesh
    /// <summary>
    /// 合并两个Mesh
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static Mesh CombineMesh(Mesh a, Mesh b)
    {
        return CombineMesh(new List<Mesh>() { a, b });
    }
    /// <summary>
    /// 合并多个Mesh
    /// </summary>
    /// <param name="meshList"></param>
    /// <returns></returns>
    public static Mesh CombineMesh(List<Mesh> meshList)
    {
        if (meshList == null || meshList.Count == 0)
        {
            return null;
        }
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<Vector4> tangents = new List<Vector4>();
        List<Vector3> normals = new List<Vector3>();
        List<int> triangles = new List<int>();
        Mesh mergedMesh = new Mesh();
        var grandVertexCount = 0;
        for (int i = 0; i < meshList.Count; i++)
        {
            if (meshList[i] != null)
            {
                vertices.AddRange(meshList[i].vertices);
                uv.AddRange(meshList[i].uv);
                tangents.AddRange(meshList[i].tangents);
                normals.AddRange(meshList[i].normals);

                grandVertexCount = vertices.Count - meshList[i].vertexCount;
                for (int t = 0; t < meshList[i].triangles.Length; t++)
                {
                    triangles.Add(meshList[i].triangles[t] + grandVertexCount);
                }
            }
        }
        mergedMesh.vertices = vertices.ToArray();
        mergedMesh.uv = uv.ToArray();
        mergedMesh.tangents = tangents.ToArray();
        mergedMesh.normals = normals.ToArray();

        mergedMesh.triangles = triangles.ToArray();
        return mergedMesh;
    }
    #endregion
}
