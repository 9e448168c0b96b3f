/*
 * Holds shared enums and interfaces for the Curvy spline tools, the Curvy generator and the
 * DevTools helpers, with no behaviour of their own. Most enums give every member an explicit
 * number, so a value stored as an integer keeps its meaning whatever order the members are listed
 * in. The interfaces set contracts between parts: metadata that can be blended, generator modules
 * that answer slot data requests, resource loaders, singletons and pooled objects.
 */
using UnityEngine;

namespace FluffyUnderware.Curvy {
    public enum ConnectionHeadingEnum {
        /// <summary>
        /// Minus, Sharp and Plus take the sign values -1, 0 and 1, while Auto sits outside that
        /// range at 2.
        /// </summary>
        Minus = -1,
        Sharp = 0,
        Plus = 1,
        Auto = 2,
    }

    /// <summary>
    /// Members are distinct powers of two, so they can be combined with bitwise OR, though no Flags
    /// attribute is set; 4 is not used here, unlike in CurvyBezierModeEnum.
    /// </summary>
    public enum CurvyAdvBezierModeEnum {
        None = 0,
        Direction = 1,
        Length = 2,
        Combine = 8,
    }

    public enum CurvyBezierModeEnum {
        None = 0,
        Direction = 1,
        Length = 2,
        Connections = 4,
        Combine = 8,
    }

    public enum CurvyClamping {
        Clamp = 0,
        Loop = 1,
        PingPong = 2,
    }

    public enum CurvyInterpolation {
        Linear = 0,
        CatmullRom = 1,
        TCB = 2,
        Bezier = 3,
    }

    public enum CurvyOrientation {
        None = 0,
        Dynamic = 1,
        Static = 2,
    }

    public enum CurvyOrientationSwirl {
        None = 0,
        Segment = 1,
        AnchorGroup = 2,
        AnchorGroupAbs = 3,
    }

    public enum CurvyPlane {
        XY = 0,
        XZ = 1,
        YZ = 2,
    }

    public enum CurvyPositionMode {
        Relative = 0,
        WorldUnits = 1,
    }

    public enum CurvyRepeatingOrderEnum {
        Random = 0,
        Row = 1,
    }

    public enum CurvyUpdateMethod {
        Update = 0,
        LateUpdate = 1,
        FixedUpdate = 2,
    }

    /// <summary>
    /// The non-generic form works through object, so callers can interpolate metadata without
    /// knowing its value type; the generic form adds a typed Interpolate alongside it.
    /// </summary>
    public interface ICurvyInterpolatableMetadata : ICurvyMetadata {
        object Value { get; }
        object InterpolateObject(ICurvyMetadata b, float f);
    }

    public interface ICurvyInterpolatableMetadata<U> : ICurvyMetadata, ICurvyInterpolatableMetadata {
        U Interpolate(ICurvyMetadata b, float f);
    }

    public enum OrientationAxisEnum {
        Up = 0,
        Down = 1,
        Forward = 2,
        Backward = 3,
        Left = 4,
        Right = 5,
    }

    public enum OrientationModeEnum {
        None = 0,
        Orientation = 1,
        Tangent = 2,
    }
}

namespace FluffyUnderware.Curvy.Generator {
    public enum CGColliderEnum {
        None = 0,
        Mesh = 1,
        Box = 2,
        Sphere = 3,
    }

    public enum CGKeepAspectMode {
        Off = 0,
        ScaleU = 1,
        ScaleV = 2,
    }

    public enum CGReferenceMode {
        Source = 0,
        Self = 1,
    }

    public enum CGUVEnum {
        U = 0,
        V = 1,
    }

    public enum CGYesNoAuto {
        Yes = 0,
        No = 1,
        Auto = 2,
    }

    public interface ICGResourceCollection {
        int Count { get; }
        Component[] ItemsArray { get; }
    }

    public interface ICGResourceLoader {
        Component Create(CGModule module, string context);
        void Destroy(CGModule module, Component obj, string context, bool kill);
    }

    public interface IExternalInput {
        bool SupportsIPE { get; }
    }

    /// <summary>
    /// Extends the slot data request contract with the path's length and whether the path is
    /// closed.
    /// </summary>
    public interface IOnRequestPath : IOnRequestProcessing {
        float PathLength { get; }
        bool PathIsClosed { get; }
    }

    public interface IOnRequestProcessing {
        CGData[] OnSlotDataRequest(CGModuleInputSlot requestedBy, CGModuleOutputSlot requestedSlot, params CGDataRequestParameter[] requests);
    }
}

namespace FluffyUnderware.Curvy.Utils {
    public enum CurvySerializationSpace {
        World = 0,
        Self = 1,
        WorldSpline = 2,
    }
}

namespace FluffyUnderware.DevTools {
    public enum DTMessageType {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
    }

    /// <summary>
    /// Range equals Min | Max (1 | 2 = 3), so a bit test for either bound also succeeds for Range.
    /// </summary>
    public enum DTValueClamping {
        None = 0,
        Min = 1,
        Max = 2,
        Range = 3,
    }

    public interface IDTGroupParsingAttribute {
        string Path { get; }
    }

    public interface IDTSingleton {
        void MergeDoubleLoaded(IDTSingleton newInstance);
    }

    public interface IPoolable {
        void OnBeforePush();
        void OnAfterPop();
    }
}
