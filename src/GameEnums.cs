/// <summary>
/// Collects game-wide enums for spline connection, mesh extrusion and UV layout, transform
/// adjustment and result screen details, plus one scroller control interface; every enum member has
/// an explicit value.
/// </summary>
public enum CurvySplineConnectorType {
    LastConnectFirst = 0,
    FirstConnectFirst = 1,
    LastConnectLast = 2,
}

public enum HollowPivot {
    VertesCenter = 0,
    LocalPivot = 1,
    WorldPivot = 2,
}

/// <summary>
/// Custom = 6 is the last member, so a stored value above 6 names no mode.
/// </summary>
public enum MeshSegmentExtrusion {
    FixedF = 0,
    FixedDistance = 1,
    Adaptive = 2,
    SegmentPoint = 3,
    SegmentPointWithTwoNear = 4,
    SegmentPointWithFourNear = 5,
    Custom = 6,
}

public enum NormalDirection {
    None = 0,
    Front = 1,
    Back = 2,
    Both = 3,
}

public enum PointDirectionType {
    PointDirection = 0,
    CaculateDirection = 1,
    TangentDirection = 2,
    AverageTangentDirection = 3,
    Spline = 4,
}

/// <summary>
/// None is the last value, 9, so the default of this enum is StarReward, not None.
/// </summary>
public enum ResultInfoDetailType {
    StarReward = 0,
    TimeReward = 1,
    TimeSeperateInfo = 2,
    GoodCountReward = 3,
    MissionCountReward = 4,
    TotalReward = 5,
    MissionCount = 6,
    MissionName = 7,
    Score = 8,
    None = 9,
}

/// <summary>
/// Implementers refresh the view, reloading data only when asked, and jump to an item index;
/// callers may omit reloadData, which defaults to false.
/// </summary>
public interface ScrollerControlBaseDelegate {
    void FreshView(bool reloadData = false);
    void JumpTo(int item_i);
}

public enum SectionHorizontalUvAlign {
    Left = 0,
    Middle = 1,
    Right = 2,
}

public enum SectionHorizontalUvMode {
    StretchingFill = 0,
    FixLength = 1,
    Custom = 2,
}

public enum SectionVerticalUvMode {
    VerticsPostion = 0,
    ControlPointPosition = 1,
    VerticsAndControlPointPosition = 2,
}

public enum TransformAdjustCalculation {
    Addition = 0,
    multiply = 1,
    Divide = 2,
    SetValue = 3,
}

public enum TransformAdjustSpace {
    World = 0,
    Self = 1,
    Local = 2,
}

public enum TransformProperties {
    Position = 0,
    Rotaition = 1,
    Scale = 2,
}

public enum UVRepeatDirection {
    Horizontal = 0,
    Vertical = 1,
}
