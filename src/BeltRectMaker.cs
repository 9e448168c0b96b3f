/*
 * Builds a two-lane conveyor belt around the center spline `centerSpline`. `FreshMoveSpline`
 * offsets its control points to each side into rounded `detailSplines`. It also fills
 * `moveSplines`, which can be pushed further out. It then sets road widths on the mesh makers and
 * places big and small gear wheels along the path. The snap methods move the pivot and control
 * points onto a grid and onto axis-aligned segments, then rebuild through `FreshMoveSpline`, so
 * the generated geometry always follows the snapped path. `targetSpeedType` and
 * `isInstanceMaterial` are passed to `BeltConfig.SetSpeedType` at start and whenever either
 * changes.
 */
using FluffyUnderware.Curvy.Controllers;
using FluffyUnderware.Curvy.Generator;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;
using ExtensityMethodLibrary;

[ExecuteInEditMode()]
public class BeltRectMaker : EasyPrefabExData {
    /// <summary>
    /// Written by FreshMoveSpline as the total center length followed by the segment lengths, for
    /// example "12:(4, 8)".
    /// </summary>
    [GameDataEditor.ReadOnly]
    [SerializeField]
    public string lengthInfo;
    /// <summary>
    /// Set to true only by SetInstanceFlag and never reset here; forwarded to
    /// BeltConfig.SetSpeedType.
    /// </summary>
    private bool isInstanceMaterial;

    /// <summary>
    /// Plane normal for all side offsets: the cross products in CaculateSplinePoints and the
    /// LineMathf corner calls use it. The lifts in FreshMoveSpline also use the same transform's up
    /// axis.
    /// </summary>
    public Vector3 pivotUp {
        get {
            return centerSpline.transform.up;
        }
    }
    public bool inEdit;
    public WheelRotation gearRotation;
    public CurvySpline centerSpline;
    /// <summary>
    /// FreshMoveSpline writes to indices 0 and 1 only, so this and detailSplines must each hold at
    /// least two splines.
    /// </summary>
    public CurvySpline[] moveSplines;
    public CurvySpline[] detailSplines;

    [Header("Belt Move Type Infos")]
    public bool clockwise = true;
    public BeltConfig.SpeedType targetSpeedType = BeltConfig.SpeedType.Normal;

    [Header("Size And Spline Infos")]
    public BeltConfig.SizeConfig sizeConfig = new BeltConfig.SizeConfig();
    /// <summary>
    /// Each entry is treated as a CurvySplineRoadMaker. An entry whose target is centerSpline gets
    /// the combined width; every other entry gets the single belt width.
    /// </summary>
    public List<CurvySplineMeshMaker> meshMakerList = new List<CurvySplineMeshMaker>();
    /// <summary>
    /// Control points snap to multiples of 0.5; the maker transform snaps to half of that, 0.25.
    /// </summary>
    static float segmentPositionSnapUnit = 0.5f;

    #region default
    /// <summary>
    /// Saves clockwise and targetSpeedType after the base data.
    /// </summary>
    public override void GetExData() {
        base.GetExData();
        RegisterValue<bool>(clockwise, "clockwise");
        RegisterValue<BeltConfig.SpeedType>(targetSpeedType, "targetSpeedType");
    }
    /// <summary>
    /// Only targetSpeedType is read back, and the loop stops at the first entry with that name.
    /// </summary>
    public override void SetExData(List<EasyPrefabsStringData> list) {
        base.SetExData(list);
        for(int i = 0; i < list.Count; i++) {
            if(list[i].Name == "targetSpeedType") {
                targetSpeedType = GetEnumValue<BeltConfig.SpeedType>(list[i].value);
                break;
            }
        }
    }
    void Start() {
        SetSpeedType();
    }
    #endregion

    /// <summary>
    /// centerSpline轴心对齐中心点
    /// </summary>
    [ContextMenu("SetToCenterPivot")]
    public void SetToCenterPivot() {
        // Recentres the spline pivot, then refreshes so the spline data is current. It then moves
        // this object onto the spline's position and zeroes the spline's local offset, so the two
        // origins coincide before snapping and rebuilding.
        if(centerSpline == null) {
            return;
        }
        centerSpline.SetPivot(0, 0, 0);
        CurvySplineAdapter.ForceRefresh(centerSpline);
        transform.position = centerSpline.transform.position;
        centerSpline.transform.localPosition = Vector3.zero;
        SnapPaths();
    }

    [ContextMenu("FreshMoveSpline")]
    public void FreshMoveSpline() {

        if(centerSpline == null) {
            Debug.LogError("Null centerSpline", this);
            return;
        }

        // Needs at least two control points, and rejects a closed loop made of only two points.
        if(centerSpline.ControlPointCount < 2) {
            Debug.LogError("Error centerSpline Point Count", centerSpline.gameObject);
            return;
        }

        if(centerSpline.ControlPointCount == 2 && centerSpline.IsClosed) {
            Debug.LogError("Error centerSpline Closed", centerSpline.gameObject);
            return;
        }

        // Example: width 1 and interval 2 give a main road width of 3 and a side offset of 1.5, so
        // each belt's center line lies 1.5 from the center spline.
        float width = sizeConfig.beltWidth;
        float interval = sizeConfig.beltaInterval;
        float mainRoadWidth = sizeConfig.beltaInterval + sizeConfig.beltWidth;

        List<Vector3> normalDirectionPoints = new List<Vector3>();
        List<Vector3> inverseDirectionPoints = new List<Vector3>();

        float widthOffset = sizeConfig.beltaInterval + sizeConfig.beltWidth;
        widthOffset /= 2;
        var controlPoints = centerSpline.ControlPoints;
        // The first pass uses no extra offset; its points, lifted 0.1 along up, become the rounded
        // detail splines. SetAndRoundSpline builds a new list, so these point lists stay
        // unchanged.
        CaculateSplinePoints(controlPoints, widthOffset, 0, ref normalDirectionPoints, ref inverseDirectionPoints);
        AdjustOffset(ref normalDirectionPoints, centerSpline.transform.up * 0.1f);
        AdjustOffset(ref inverseDirectionPoints, centerSpline.transform.up * 0.1f);
        SetAndRoundSpline(detailSplines[0], normalDirectionPoints);
        SetAndRoundSpline(detailSplines[1], inverseDirectionPoints);
        // With a nonzero moveBeltCenterOffset the move points are recomputed farther out. Example:
        // width 1 and offset 0.5 add 0.25, giving 1.75. Otherwise the move splines reuse the
        // detail points without rounding.
        if(Mathf.Abs(sizeConfig.moveBeltCenterOffset) != 0) {
            CaculateSplinePoints(controlPoints, widthOffset, width * 0.5f * sizeConfig.moveBeltCenterOffset, ref normalDirectionPoints, ref inverseDirectionPoints);
            AdjustOffset(ref normalDirectionPoints, centerSpline.transform.up * 0.1f);
            AdjustOffset(ref inverseDirectionPoints, centerSpline.transform.up * 0.1f);
        }
        SetAndClampPoint(moveSplines[0], normalDirectionPoints);
        SetAndClampPoint(moveSplines[1], inverseDirectionPoints);
        for(int i = 0; i < meshMakerList.Count; i++) {
            if(meshMakerList[i].targetCurvySpline == centerSpline) {
                (meshMakerList[i] as CurvySplineRoadMaker).roadWidth = mainRoadWidth;
            } else {
                (meshMakerList[i] as CurvySplineRoadMaker).roadWidth = width;
            }
            // A target spline with no control points gets its mesh cleared instead of rebuilt;
            // this is the case for the second spline when the center path is open.
            if(meshMakerList[i].targetCurvySpline.ControlPointCount > 0) {
                meshMakerList[i].UpdateMesh();
            } else {
                meshMakerList[i].SetMesh(null);
            }
        }
        //皮带转轮
        if(gearRotation == null) {
            gearRotation = GetComponentInChildren<WheelRotation>();
        }
        if(gearRotation != null) {
            if(!gearRotation.gameObject.activeSelf) {
                gearRotation.gameObject.SetActive(true);
            }
            normalDirectionPoints.Clear();
            inverseDirectionPoints.Clear();
            var gearInterval = sizeConfig.gearInterval;

            // The rotation radius is half the belt interval; the small and big gear sizes scale
            // that value by their configured ratios.
            float rotationRadiu = interval / 2f;
            float sizeRadiu = interval / 2f * sizeConfig.gearSmallSizeRatio;
            float bigSizeRadiu = interval / 2f * sizeConfig.gearBigSizeRatio;
            List<Vector3> gearPositions = new List<Vector3>();
            float startOffset = 0;
            float endOffset = 0;
            // Each segment between consecutive control points is split into evenly spaced gear
            // positions. On an open path the first segment's start and the last segment's end are
            // pulled inward by the big gear radius. The end points of each segment go to the big
            // list and the inner points go to the small list. Skipping the start after the first
            // segment keeps each shared corner from being added twice.
            for(int i = 0; i < controlPoints.Count - 1; i++) {
                startOffset = i == 0 && !centerSpline.IsClosed ? bigSizeRadiu : 0;
                endOffset = i == controlPoints.Count - 2 && !centerSpline.IsClosed ? bigSizeRadiu : 0;
                CullGearPoints(ref gearPositions, gearInterval, controlPoints[i].transform.position, controlPoints[i + 1].transform.position, startOffset, endOffset);
                CullGearPoints(ref normalDirectionPoints, ref inverseDirectionPoints, gearPositions, i != 0, false);
                // A closed path also gets its closing segment. Both of its ends are skipped
                // because the last and first corners are already in the big list. Both offsets are
                // 0 here, because a closed path sets them to 0 on every iteration.
                if(i == controlPoints.Count - 2 && centerSpline.IsClosed) {
                    CullGearPoints(ref gearPositions, gearInterval, controlPoints[i + 1].transform.position, controlPoints[0].transform.position, startOffset, endOffset);
                    CullGearPoints(ref normalDirectionPoints, ref inverseDirectionPoints, gearPositions, true, true);
                }
            }

            AdjustOffset(ref normalDirectionPoints, centerSpline.transform.up * 0.15f);
            AdjustOffset(ref inverseDirectionPoints, centerSpline.transform.up * 0.15f);

            // Small gears go on the inner positions of each segment.
            SetGears(inverseDirectionPoints, rotationRadiu, sizeRadiu, false);

            // The list now holds an unmodified copy of the corner positions, so neighbour lookups
            // are unaffected by the in-place shifts below.
            inverseDirectionPoints.Clear();
            inverseDirectionPoints.AddRange(normalDirectionPoints);
            Vector3 rightCornerDirection = Vector3.zero;
            for(int i = 0; i < normalDirectionPoints.Count; i++) {

                // On an open path the two end gears keep their positions; only corners are
                // shifted.
                if(!centerSpline.IsClosed) {
                    if(i == 0 || i == normalDirectionPoints.Count - 1) {
                        continue;
                    }
                }

                var prePosition = inverseDirectionPoints[(i - 1 + inverseDirectionPoints.Count) % inverseDirectionPoints.Count];
                var nextPosition = inverseDirectionPoints[(i + 1) % inverseDirectionPoints.Count];

                float angle = GetVectorRightCenterVector(prePosition, inverseDirectionPoints[i], nextPosition, ref rightCornerDirection);
                // Each corner is shifted along the corner vector returned by LineMathf by (length
                // - 1) × interval × 0.4. A vector of length 1 gives no shift. Example: length
                // 1.414 and interval 2 give 0.414 × 2 × 0.4 ≈ 0.33. A negative angle flips the
                // direction.
                Vector3 rightCornerPosition = rightCornerDirection.normalized * (rightCornerDirection.magnitude - 1) * interval * 0.5f * 0.8f;
                if(angle < 0) {
                    rightCornerPosition *= -1;
                }
                normalDirectionPoints[i] += rightCornerPosition;
            }

            SetGears(normalDirectionPoints, rotationRadiu, bigSizeRadiu, true);

        }

        // lengthInfo is rebuilt from the center spline, for example "10:(4, 6)".
        lengthInfo = centerSpline.Length.ToString() + ":(";
        for(int i = 0; i < centerSpline.Segments.Count; i++) {
            lengthInfo += centerSpline.Segments[i].Length.ToString();
            if(i != centerSpline.Segments.Count - 1) {
                lengthInfo += ", ";
            }
        }
        lengthInfo += ")";

    }
    /// <summary>
    /// 通过中心路径的点偏移出皮带的点信息
    /// </summary>
    private void CaculateSplinePoints(List<CurvySplineSegment> controlPoints, float widthOffset, float additionOffset, ref List<Vector3> normalDirectionPoints, ref List<Vector3> inverseDirectionPoints) {
        // Each control point gets a side direction. An inner point, or any point of a closed path
        // with wrapped neighbours, uses the LineMathf corner vector. An open path's end point uses
        // the perpendicular to its segment. The point is then offset by widthOffset in that
        // direction and its opposite.
        widthOffset += additionOffset;
        normalDirectionPoints.Clear();
        inverseDirectionPoints.Clear();
        Vector3 rightCornerDirection = Vector3.zero;
        Vector3 leftCornerDirection = Vector3.zero;
        for(int i = 0; i < controlPoints.Count; i++) {
            Vector3 left = Vector3.zero;
            Vector3 rigth = Vector3.zero;
            if(i != 0 && i != centerSpline.ControlPointCount - 1) {
                GetVectorRightCenterVector(controlPoints[i - 1].position, controlPoints[i].position, controlPoints[i + 1].position, ref rightCornerDirection);
                leftCornerDirection = -rightCornerDirection;
            } else if(i == 0) {
                if(centerSpline.IsClosed) {
                    GetVectorRightCenterVector(controlPoints[centerSpline.ControlPointCount - 1].position, controlPoints[i].position, controlPoints[i + 1].position, ref rightCornerDirection);
                    leftCornerDirection = -rightCornerDirection;
                } else {
                    Vector3 nToDir = controlPoints[i + 1].position - controlPoints[i].position;
                    var crossDir = Vector3.Cross(pivotUp, nToDir);
                    rightCornerDirection = -crossDir.normalized;
                    leftCornerDirection = crossDir.normalized;
                }
            } else if(i == controlPoints.Count - 1) {
                if(centerSpline.IsClosed) {
                    GetVectorRightCenterVector(controlPoints[i - 1].position, controlPoints[i].position, controlPoints[0].position, ref rightCornerDirection);
                    leftCornerDirection = -rightCornerDirection;
                } else {
                    Vector3 nToDir = controlPoints[i - 1].position - controlPoints[i].position;
                    var crossDir = Vector3.Cross(pivotUp, nToDir);
                    rightCornerDirection = crossDir.normalized;
                    leftCornerDirection = -crossDir.normalized;
                }
            }
            left = controlPoints[i].position + rightCornerDirection * widthOffset;
            rigth = controlPoints[i].position + leftCornerDirection * widthOffset;
            // On an open path with an extra offset, the two end points are also pushed outward
            // along their segment by that offset. The first moves away from the second, and the
            // last moves away from the one before it.
            if(!centerSpline.IsClosed && Mathf.Abs(additionOffset) > 0) {
                Vector3 
                offsetAdjust = Vector3.zero;
                if(i == 0) {
                    offsetAdjust = (controlPoints[0].position - controlPoints[1].position).normalized * additionOffset;
                } else if(i == controlPoints.Count - 1) {
                    offsetAdjust = (controlPoints[controlPoints.Count - 1].position - controlPoints[controlPoints.Count - 2].position).normalized * additionOffset;
                }
                left += offsetAdjust;
                rigth += offsetAdjust;
            }
            normalDirectionPoints.Add(left);
            inverseDirectionPoints.Add(rigth);
        }
        // The second side is reversed so it runs back along the path. An open path joins both
        // sides into one out-and-back loop in the first list and leaves the second empty. A closed
        // path keeps two separate loops running in opposite directions.
        inverseDirectionPoints.Reverse();
        if(!centerSpline.IsClosed) {
            normalDirectionPoints.AddRange(inverseDirectionPoints);
            inverseDirectionPoints.Clear();
        }
    }
    /// <summary>
    /// 计算出轮子的位置信息
    /// </summary>
    public void CullGearPoints(ref List<Vector3> gearPositions, float gearDistance, Vector3 startPosition, Vector3 endPosition, float startOffset, float endOffset) {
        // The interval count is rounded, with a minimum of 1, and the spacing is recomputed so the
        // last point lands exactly on the end. Example: distance 5.2 and spacing 2 give round(2.6)
        // = 3 intervals of about 1.73, and 4 points. A zero-length span yields two equal points.
        gearPositions.Clear();
        Vector3 dir = (endPosition - startPosition).normalized;
        if(startOffset != 0) {
            startPosition += dir * startOffset;
        }
        if(endOffset != 0) {
            endPosition -= dir * endOffset;
        }
        float distance = Vector3.Distance(startPosition, endPosition);
        int intervalCount = Mathf.RoundToInt(distance / gearDistance);
        if(intervalCount == 0) {
            intervalCount = 1;
        }
        gearDistance = distance / intervalCount;
        for(int i = 0; i <= intervalCount; i++) {
            gearPositions.Add(startPosition + dir * gearDistance * i);
        }
    }
    /// <summary>
    /// 将轮子的位置分为大小两种
    /// </summary>
    public void CullGearPoints(ref List < Vector3> bigPositions, ref List<Vector3> smallPositions, List<Vector3> gearPositions, bool ignoreStart, bool ignoreEnd) {
        // Appends without clearing, so results build up across segments. A single-point input only
        // reaches the first-point branch.
        for(int i = 0; i < gearPositions.Count; i++) {
            if(i == 0) {
                if(!ignoreStart) {
                    bigPositions.Add(gearPositions[i]);
                }
            } else if(i == gearPositions.Count - 1) {
                if(!ignoreEnd) {
                    bigPositions.Add(gearPositions[i]);
                }
            } else {
                smallPositions.Add(gearPositions[i]);
            }

        }
    }

    public void AdjustOffset(ref List<Vector3> positions, Vector3 offset) {
        for(int i = 0; i < positions.Count; i++) {
            positions[i] += offset;
        }
    }

    /// <summary>
    /// Returns the signed angle from LineMathf, computed about pivotUp, and writes the corner
    /// direction through the ref parameter. FreshMoveSpline uses the sign of that angle to choose
    /// which way to shift a corner gear.
    /// </summary>
    public float GetVectorRightCenterVector(Vector3 prePosition, Vector3 currentPosition, Vector3 nextPosition, ref Vector3 rightCornerDirection) {
        return LineMathf.GetVectorRightCenterVector(pivotUp, prePosition, currentPosition, nextPosition, ref rightCornerDirection);
    }

    private float GetVectorRightCenterVector(Vector3 preDirection, Vector3 nextDirection, ref Vector3 rightCornerDirection) {
        return LineMathf.GetVectorRightCenterVector(pivotUp, preDirection, nextDirection, ref rightCornerDirection);
    }


    public void SetAndClampPoint(CurvySpline spline, List<Vector3> positionList) {
        // The object is activated before editing whenever there are points to write or to remove.
        // The refresh makes ControlPointCount and ControlPoints current before they are compared.
        if(positionList.Count > 0 || spline.ControlPointCount > 0) {
            spline.gameObject.SetActive(true);
        }

        CurvySplineAdapter.ForceRefresh(spline);

        if(spline.ControlPointCount > positionList.Count) {
            // Extra points are deleted from the highest index down, so the remaining indices stay
            // valid.
            for(int i = spline.ControlPointCount - 1; i >= positionList.Count; i--) {
                spline.Delete(spline[i]);
            }
        } else if(spline.ControlPointCount < positionList.Count) {
            int missingCount = positionList.Count - spline.ControlPointCount;
            for(int i = 0; i < missingCount; i++) {
                spline.Add();
            }
        }
        for(int i = 0; i < positionList.Count; i++) {
            // Positions are assigned in world space, after the point count matches the list.
            spline.ControlPoints[i].transform.position = positionList[i];
        }

        CurvySplineAdapter.ForceRefresh(spline);

        //没有点时，关闭此物体
        spline.gameObject.SetActive(!(positionList.Count == 0));
    }

    /// <summary>
    /// Around each point, up to two extra points are added on each side, at one and two times
    /// roundDistance along the incoming and outgoing segments. The order is outer, inner, corner,
    /// inner, outer, which keeps the path order. Neighbours wrap, so the list is treated as a
    /// closed loop; for an open belt, the wrapped segment crosses the start cap.
    /// </summary>
    public void SetAndRoundSpline(CurvySpline spline, List<Vector3> positionList) {
        Vector3 preP0 = Vector3.zero;
        Vector3 p0 = Vector3.zero;
        Vector3 nextP0 = Vector3.zero;
        Vector3 direction0 = Vector3.zero;
        Vector3 direction1 = Vector3.zero;
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = Vector3.zero;
        Vector3 p3 = Vector3.zero; ;
        Vector3 p4 = Vector3.zero; ;
        List<Vector3> positionTempList = new List<Vector3>();
        int rightNum = 2;
        int leftNum = 1;
        float dis = sizeConfig.roundDistance;
        for(int i = 0; i < positionList.Count; i++) {
            preP0 = i != 0 ? positionList[i - 1] : positionList[positionList.Count - 1]; ;
            p0 = positionList[i];
            nextP0 = i != positionList.Count - 1 ? positionList[i + 1] : positionList[0];
            direction0 = preP0 - p0;
            direction1 = nextP0 - p0;
            p1 = p0 + direction0.normalized * dis * rightNum;
            p2 = p0 + direction0.normalized * dis * leftNum;
            p3 = p0 + direction1.normalized * dis * leftNum;
            p4 = p0 + direction1.normalized * dis * rightNum;

            // A point is kept only if it lies closer than half the segment length, so rounding
            // points from neighbouring corners never cross. Example: distance 0.2 and a 0.6
            // segment give a limit of 0.3. The point at 0.2 is kept and the point at 0.4 is
            // dropped.
            if(Vector3.Distance(p0, p1) < Vector3.Distance(p0, preP0) / 2) {
                positionTempList.Add(p1);
            }
            if(Vector3.Distance(p0, p2) < Vector3.Distance(p0, preP0) / 2) {
                positionTempList.Add(p2);
            }
            positionTempList.Add(p0);
            if(Vector3.Distance(p0, p3) < Vector3.Distance(p0, nextP0) / 2) {
                positionTempList.Add(p3);
            }
            if(Vector3.Distance(p0, p4) < Vector3.Distance(p0, nextP0) / 2) {
                positionTempList.Add(p4);
            }

        }
        SetAndClampPoint(spline, positionTempList);
    }

    /// <summary>
    /// Index 1 holds the big gears and index 0 the small ones, so gearRotation.wheels needs at
    /// least two entries.
    /// </summary>
    private WheelRotation.Wheel GetGearWheels(bool bigGearFlag) {
        return gearRotation.wheels[bigGearFlag ? 1 : 0];
    }

    /// <summary>
    /// Positions the wheel transforms, stores the rotation radius on the wheel group, and sets each
    /// wheel's uniform scale to the size radius.
    /// </summary>
    public void SetGears(List<Vector3> posiiton, float rotationRadius, float sizeRadiu, bool bigGearFlag) {
        WheelRotation.Wheel wheels = GetGearWheels(bigGearFlag);
        List<Transform> transforms = wheels.wheels;
        SetGears(ref transforms, posiiton);
        wheels.wheelRadius = rotationRadius;
        SetGears(wheels.wheels, sizeRadiu);
    }

    public void SetGears(ref List<Transform> wheels, List<Vector3> posiiton) {
        // Cloning copies wheels[0], so at least one transform must remain after null entries are
        // removed.
        ExtensityMethod.ClearNullItem<Transform>(ref wheels);
        //移除过多的
        if(wheels.Count > posiiton.Count) {
            while(wheels.Count > posiiton.Count) {
                // Surplus wheels are destroyed from the end. The last one is kept, deactivated and
                // reset to its local origin, to serve as the template for later clones.
                if(wheels.Count != 1) {
                    wheels[wheels.Count - 1].gameObject.DestroyObject();
                    wheels.RemoveAt(wheels.Count - 1);
                } else {
                    wheels[0].gameObject.SetActive(false);
                    wheels[0].localPosition = Vector3.zero;
                    break;
                }
            }
        } else {
            if(wheels.Count == 1 && !wheels[0].gameObject.activeSelf) {
                wheels[0].gameObject.SetActive(true);
            }
            //增加不够的
            while(wheels.Count < posiiton.Count) {
                // Each clone copies the template's parent, local rotation and local scale, and
                // starts at its target position.
                GameObject item = wheels[0].gameObject;
                GameObject copy = Instantiate(item, posiiton[wheels.Count], Quaternion.identity);
                copy.transform.parent = item.transform.parent;
                copy.transform.localEulerAngles = item.transform.localEulerAngles;
                copy.transform.localScale = item.transform.localScale;
                wheels.Add(copy.transform);
            }
        }
        //设置位置
        for(int i = 0; i < posiiton.Count; i++) {
            wheels[i].position = posiiton[i];
            wheels[i].name = "wheelItem" + (i + 1);
        }
    }


    public void SetGears(List<Transform> wheels, float radius) {
        for(int i = 0; i < wheels.Count; i++) {
            wheels[i].localScale = Vector3.one * radius;
        }
    }

    /// <summary>
    /// Marks the material as an instance and reapplies the current speed type right away.
    /// </summary>
    public void SetInstanceFlag() {
        isInstanceMaterial = true;
        SetSpeedType();
    }

    public void SetSpeedType() {
        BeltConfig.SetSpeedType(this, targetSpeedType, isInstanceMaterial);
    }


    /// <summary>
    /// 将所有的数据规范化
    /// </summary>
    #region snap
    public void SnapPaths() {
        // The maker transform is snapped first, then the control points; the belt geometry is
        // rebuilt afterwards so it follows the snapped path.
        SnapMakerPosition();
        SnapPaths(centerSpline);
        FreshMoveSpline();
        FreshMoveSpline();
    }


    public void SnapMakerPosition() {
        // Local position snaps to 0.25 and local rotation to multiples of 45 degrees.
        SnapTransformValue.SnapLocalPosition(transform, Vector3.one * segmentPositionSnapUnit / 2);
        SnapTransformValue.SnapLocalRotation(transform, Vector3.one * 45);
    }

    public void SnapPaths(CurvySpline spline) {
        SnapPaths(spline.ControlPoints, spline.IsClosed);
    }

    /// <summary>
    /// Each control point is snapped to the 0.5 grid with y forced to 0. It then copies x or z from
    /// the previous point, so every segment runs parallel to the x or z axis. Example: previous
    /// (0,0,0) and current (2,0,0.5) differ more in x, so z becomes 0, giving (2,0,0).
    /// </summary>
    void SnapPaths(List<CurvySplineSegment> ControlPoints, bool IsClosed) {
        Vector3 preLocalPosition = Vector3.zero;
        for(int i = 0; i < ControlPoints.Count; i++) {
            SnapTransformValue.SnapLocalPosition(ControlPoints[i].transform, Vector3.one * segmentPositionSnapUnit);

            Vector3 localPosition = ControlPoints[i].transform.localPosition;
            /*
            * 将Y坐标始终设置为0
            */
            localPosition.y = 0;

            if(i != 0) {
                localPosition = SnapPosition(preLocalPosition, localPosition);
            }
            ControlPoints[i].transform.localPosition = localPosition;
            preLocalPosition = localPosition;

            /*
            * 将锚点对齐
            */
            if(i == ControlPoints.Count - 1 && IsClosed) {
                localPosition = ControlPoints[0].transform.localPosition;
                localPosition = SnapPosition(preLocalPosition, localPosition);
                ControlPoints[0].transform.localPosition = localPosition;
            }
        }
    }

    /// <summary>
    /// Keeps the coordinate with the larger difference and copies the other from the previous
    /// point. On a tie, z is copied.
    /// </summary>
    private static Vector3 SnapPosition(Vector3 preLocalPosition, Vector3 localPosition) {
        if(Mathf.Abs(preLocalPosition.x - localPosition.x) < Mathf.Abs(preLocalPosition.z - localPosition.z)) {
            localPosition.x = preLocalPosition.x;
        } else {
            localPosition.z = preLocalPosition.z;
        }
        return localPosition;
    }
    #endregion
}
