/*
 * Shared helpers for the designer test files, followed by tests of the belt maker, level data
 * capture, belt followers, road meshes and Selector conditions. Belt builds a BeltRectMaker with
 * empty move and detail splines for the maker to fill, road makers in a fixed order, and one gear
 * of each size that the maker multiplies. Each belt test calls one maker method and reads back
 * control points in the maker's local space, road widths, gear counts and lengthInfo. Cull adds
 * one condition, runs its Selector and destroys the condition, so every call on the same root
 * starts from the bare Selector.
 */
using System.Collections.Generic;
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tool;

// Shared helpers of the designer tool and level play tests.
static class Tool
{
    public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// Rounds to three places, so float noise such as 0.39999 compares equal to 0.4.
    /// </summary>
    public static float Round(float value) => (float)System.Math.Round(value, 3);
    public static Material Mat(string shader = "Standard") => new Material(Shader.Find(shader));
    /// <summary>
    /// True if any logged line contains the text anywhere in it.
    /// </summary>
    public static bool Logged(string text) => Engine.LogLines.Any(l => l.Contains(text));
    public static T Child<T>(string name, Component parent) where T : Component => Build.Add<T>(name, parent.transform);

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // Passes only when the distance is strictly below the tolerance; the message shows both
        // vectors to three places.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, expected.ToString("F3") + " != " + actual.ToString("F3"));
    }

    public static void Near(Vector3[] expected, IEnumerable<Vector3> actual)
    {
        var list = actual.ToList();
        // A count mismatch fails before any point is compared.
        Assert.Equal(expected.Length, list.Count);
        for (int i = 0; i < expected.Length; i++)
            Near(expected[i], list[i]);
    }

    // A closed linear spline through local points.
    public static CurvySpline Spline(string name, Transform parent, params Vector3[] points)
    {
        var spline = Build.Add<CurvySpline>(name, parent);
        // Closed and linear, so the control points are the corners of a polygon; a call with no
        // points gives an empty spline.
        spline.Closed = true;
        spline.Interpolation = CurvyInterpolation.Linear;
        foreach (var p in points)
            Build.Add<CurvySplineSegment>("CP", spline.transform).transform.localPosition = p;
        return spline;
    }
}

public class DesignerToolsTests : World
{
    // A belt as a designer sets one up: centre, move and detail splines, road makers and one gear of each size.
    static BeltRectMaker Belt(params Vector3[] corners)
    {
        var maker = Build.Add<BeltRectMaker>("Belt");
        var t = maker.transform;
        maker.centerSpline = Spline("Center", t, corners);
        maker.moveSplines = new[] { Spline("Move0", t), Spline("Move1", t) };
        maker.detailSplines = new[] { Spline("Detail0", t), Spline("Detail1", t) };
        // Road makers go on the centre and both detail splines, never on the move splines, and in
        // this order, which the roadWidth assert relies on.
        foreach (var spline in new[] { maker.centerSpline, maker.detailSplines[0], maker.detailSplines[1] })
        {
            var road = spline.gameObject.AddComponent<CurvySplineRoadMaker>();
            road.Reset();
            maker.meshMakerList.Add(road);
        }
        var gears = Build.Add<WheelRotation>("Gears", t);
        foreach (var size in new[] { "Small", "Big" })
            gears.wheels.Add(new WheelRotation.Wheel { wheels = { Build.Go(size, gears.transform).transform } });
        return maker;
    }

    /// <summary>
    /// Uses maker-local control points, so the maker's own position and rotation drop out of the
    /// expected values.
    /// </summary>
    static IEnumerable<Vector3> Local(BeltRectMaker maker, CurvySpline spline) => spline.ControlPoints.Select(p => maker.transform.InverseTransformPoint(p.position));

    // count x scales of the small and of the big gears
    static string Gears(BeltRectMaker maker) =>
        string.Join(" ", maker.gearRotation.wheels.Select(w => w.wheels.Count + "x" + string.Join("/", w.wheels.Select(g => Round(g.localScale.x)).Distinct())));

    [Fact]
    public void BeltMakerSnapsAndBuildsBeltsRoadsAndGears()
    {
        var maker = Belt(V(1.1f, 0.3f, 1.2f), V(7.2f, 0, 1.4f), V(6.9f, 0, 5.1f), V(1.3f, 0, 4.8f));
        maker.transform.eulerAngles = V(0, 10, 0);

        maker.SetToCenterPivot();

        // maker on the 0.25 grid and 45 degrees, points on the 0.5 grid, y 0, straight edges
        Near(V(4.75f, 0.25f, 2.5f), maker.transform.position);
        // The 10 degree yaw is snapped back to 0 by the 45 degree step.
        Assert.Equal(0f, maker.transform.eulerAngles.y, 3);
        // The centre corners become the 6 x 4 rectangle around the new pivot, all at y 0 even
        // though the first corner started at 0.3.
        Near(new[] { V(-3, 0, -2), V(3, 0, -2), V(3, 0, 2), V(-3, 0, 2) }, Local(maker, maker.centerSpline));
        Near(new[] { V(-2, 0.1f, -1), V(2, 0.1f, -1), V(2, 0.1f, 1), V(-2, 0.1f, 1) }, Local(maker, maker.moveSplines[0]));
        // The inner move loop sits 1 in from the centre and the outer loop 1 out, both at y 0.1;
        // the outer corners run in the opposite turn.
        Near(new[] { V(-4, 0.1f, 3), V(4, 0.1f, 3), V(4, 0.1f, -3), V(-4, 0.1f, -3) }, Local(maker, maker.moveSplines[1]));
        Assert.Equal(20, maker.detailSplines[1].ControlPointCount); // corners rounded
        var roads = maker.meshMakerList.Cast<CurvySplineRoadMaker>().ToList();
        Assert.Equal(new[] { 2f, 1f, 1f }, roads.Select(r => r.roadWidth));
        // The centre road of width 2 widens the 6 x 4 rectangle by 1 on each side.
        Near(V(8, 0, 6), roads[0].targetMeshFilter.sharedMesh.bounds.size);
        // 16 small gears at scale 0.3 and 4 big ones at scale 0.5.
        Assert.Equal("16x0.3 4x0.5", Gears(maker));
        // The second small gear sits on the z -2 edge, one unit left of centre, at height 0.15.
        Near(V(-1, 0.15f, -2), maker.transform.InverseTransformPoint(maker.gearRotation.wheels[0].wheels[1].position));
        // The total length of 20 followed by the four edge lengths in order.
        Assert.Equal("20:(6, 4, 6, 4)", maker.lengthInfo);
    }

    [Fact]
    public void OpenBeltRunsOneLoopAndBadCentresAreRefused()
    {
        var maker = Belt(V(-2, 0, 0), V(2, 0, 0));
        maker.centerSpline.Closed = false;
        maker.sizeConfig.moveBeltCenterOffset = 1;

        maker.FreshMoveSpline();

        // half a belt width further out, past the ends too
        Near(new[] { V(-2.5f, 0.1f, 1.5f), V(2.5f, 0.1f, 1.5f), V(2.5f, 0.1f, -1.5f), V(-2.5f, 0.1f, -1.5f) }, Local(maker, maker.moveSplines[0]));
        // An open centre builds one loop only, and the second move spline is switched off.
        Assert.False(maker.moveSplines[1].gameObject.activeSelf);
        Assert.Equal("2x0.3 2x0.5", Gears(maker));
        // One edge of length 4.
        Assert.Equal("4:(4)", maker.lengthInfo);

        maker.centerSpline.Closed = true;
        maker.FreshMoveSpline();
        maker.centerSpline.Delete(maker.centerSpline[1]);
        maker.FreshMoveSpline();
        maker.centerSpline = null;
        maker.FreshMoveSpline();
        // Logged searches the whole log, so this only checks that a closed two-point centre, a
        // one-point centre and no centre together wrote all three messages, not which call wrote
        // which.
        Assert.True(Logged("Error centerSpline Closed") && Logged("Error centerSpline Point Count") && Logged("Null centerSpline"));
    }

    [Fact]
    public void GetNowDataRecordsLayoutAndBeltExData()
    {
        var level = Build.Add<EasyPrefabNode>("Level");
        var belt = Belt(V(0, 0, 0), V(2, 0, 0), V(2, 0, 2));
        // Local (3, 0, 1) under the level is the position recorded for the belt.
        belt.transform.SetParent(level.transform, false);
        belt.transform.localPosition = V(3, 0, 1);
        belt.gameObject.AddComponent<EasyPrefabNode>().assetName = "belt";
        belt.clockwise = false;
        belt.targetSpeedType = BeltConfig.SpeedType.Fast;
        Child<EasyPrefabNode>("Item", belt).assetName = "item";

        level.GetNowData();

        // Nodes are named by assetName plus their depth below the level; the belt's splines and
        // gears carry no EasyPrefabNode and are absent.
        Assert.Equal(new[] { "belt0", "item1" }, level.nodeList.Select(n => n.name + n.depth));
        Near(V(3, 0, 1), level.nodeList[0].position);
        // Each exData entry holds the field name, the CLR type name (with + for a nested type) and
        // the value as text.
        Assert.Equal(new[] { "clockwise:System.Boolean:False", "targetSpeedType:BeltConfig+SpeedType:Fast" },
            level.nodeList[0].exData.Select(d => d.Name + ":" + d.type + ":" + d.value));
        var copy = Build.Add<BeltRectMaker>("Copy");
        // Feeding the recorded entries to a fresh maker restores both fields.
        copy.SetExData(level.nodeList[0].exData);
        Assert.False(copy.clockwise);
        Assert.Equal(BeltConfig.SpeedType.Fast, copy.targetSpeedType);
    }

    [Fact]
    public void BeltDemoPutsFollowersOnNearestBelts()
    {
        var near = Build.Add<BeltMover>("Near");
        near.movePathSpline = Spline("Path", near.transform, V(0, 0, 0), V(4, 0, 0), V(4, 0, 4), V(0, 0, 4));
        var far = Build.Add<BeltMover>("Far");
        far.movePathSpline = Spline("Path", far.transform, V(10, 0, 0), V(14, 0, 0), V(14, 0, 4), V(10, 0, 4));
        var a = Build.Add<BeltFollowItem>("A");
        // Half a unit outside the near path's bottom edge, whose nearest path point is (2, 0, 0).
        a.transform.position = V(2, 0, -0.5f);
        var b = Build.Add<BeltFollowItem>("B");
        // Half a unit from the far path's left edge and 5.5 units from the near one.
        b.transform.position = V(9.5f, 0, 2);
        Build.Add<BeltDemo>("Demo");

        Engine.RunFrames(1);

        Assert.Equal(new[] { a }, near.followItems);
        Near(V(2, 0, 0), a.transform.position);
        Near(V(10, 0, 2), b.transform.position);
        // set again nearer the other belt, it leaves the first
        a.transform.position = V(14.5f, 0, 2);
        // Setting the follower again removes it from the near belt's list and appends it after b
        // on the far belt.
        a.SetToNearstBelt(new List<BeltMover> { near, far });
        Assert.Empty(near.followItems);
        Assert.Equal(new[] { b, a }, far.followItems);
    }

    /// <summary>
    /// Exposes the protected meshInfo text for the asserts.
    /// </summary>
    class InfoRoad : CurvySplineRoadMaker
    {
        public string Info => meshInfo;
    }

    [Fact]
    public void SetMeshWritesInfoAndSharesMeshWithCollider()
    {
        var maker = Build.Add<InfoRoad>("Road");
        maker.Reset();
        // Four vertices and six indices make two triangles.
        var mesh = new Mesh { vertices = new Vector3[4], triangles = new[] { 0, 1, 2, 2, 1, 3 } };
        maker.SetMesh(mesh);
        Assert.Equal("4 verts, 2 tris", maker.Info);
        // The collider gets the very same mesh instance, not a copy.
        Assert.Same(mesh, maker.GetComponent<MeshCollider>().sharedMesh);
        // A null mesh resets the info to zeros and clears the collider mesh.
        maker.SetMesh(null);
        Assert.Equal("0 verts, 0 tris", maker.Info);
        Assert.Null(maker.GetComponent<MeshCollider>().sharedMesh);
    }
}

public class DesignerToolsSelectorTests : World
{
    // A condition added as in the editor (Reset links or adds the Selector), set, run by Select and removed.
    static string Cull<T>(GameObject root, System.Action<T> set, System.Action<T> after = null) where T : SelectorCondition
    {
        var condition = root.AddComponent<T>();
        condition.Reset();
        set(condition);
        // set runs before Select and after runs after it, so an after action works on the already
        // selected list.
        condition.targetSelector.Select();
        after?.Invoke(condition);
        // Destroyed at once, so the next call on this root finds no leftover condition.
        Object.DestroyImmediate(condition);
        return string.Join(",", root.GetComponent<Selector>().results.Select(r => r.name));
    }

    static GameObject Item(string name, Transform parent, string tag = "Untagged", int layer = 0)
    {
        var go = Build.Go(name, parent);
        go.tag = tag;
        go.layer = layer;
        return go;
    }

    [Fact]
    public void SelectorCollectsAndNameAndTagLayerConditionsCull()
    {
        var root = Build.Go("Root");
        var arm = Item("ArmA", root.transform, "Player", 4).transform;
        Item("HandA", arm, "Player", 5);
        Item("HandSkip", arm, "Finish", 5);
        // The tree is Root > ArmA (Player, 4) > HandA (Player, 5), HandSkip (Finish, 5), and Root
        // > LegB (Player, 0) > FootA (Untagged, 5).
        Item("FootA", Item("LegB", root.transform, "Player").transform, "Untagged", 5);

        // An empty condition keeps everything, in depth-first order starting at the root.
        Assert.Equal("Root,ArmA,HandA,HandSkip,LegB,FootA", Cull<SelectorNameCondition>(root, c => { }));
        // Only objects whose parent's name contains arm in any case stay, along with Root, which
        // has no parent.
        Assert.Equal("Root,HandA,HandSkip", Cull<SelectorNameCondition>(root, c => c.parentKeyWords.Add("arm")));
        // Word matches ignore case: SKIP drops HandSkip, and a keeps only names that contain an a.
        Assert.Equal("ArmA,HandA,FootA", Cull<SelectorNameCondition>(root, c => { c.selfExceptWords.Add("SKIP"); c.selfExpectWords.Add("a"); }));
        Assert.Equal("Root,ArmA,HandA,LegB,FootA", Cull<SelectorTagAndLayerCondition>(root, c => c.exceptTags.Add("Finish")));
        Assert.Equal("ArmA,HandA,LegB", Cull<SelectorTagAndLayerCondition>(root, c => c.expectTags.Add("Player")));
        // Layers are bit masks: bit 4 drops ArmA alone, and bit 5 keeps the three objects on layer
        // 5.
        Assert.Equal("Root,HandA,HandSkip,LegB,FootA", Cull<SelectorTagAndLayerCondition>(root, c => c.exceptLayers = 1 << 4));
        Assert.Equal("HandA,HandSkip,FootA", Cull<SelectorTagAndLayerCondition>(root, c => c.expectLayers = 1 << 5));
    }

    [Fact]
    public void RendererConditionCulls()
    {
        var root = Build.Go("Root");
        Texture wood = new Texture2D(1, 1), stone = new Texture2D(1, 1);
        Material a = Mat("Lit"), b = Mat("Unlit"), c = Mat("Unlit");
        a.mainTexture = c.mainTexture = wood;
        b.mainTexture = stone;
        Build.Add<MeshRenderer>("R1", root.transform).sharedMaterials = new[] { a };
        Build.Add<MeshRenderer>("R2", root.transform).sharedMaterials = new[] { a, b };
        Build.Add<MeshRenderer>("R3", root.transform).sharedMaterials = new[] { b };
        // R4's null slot still counts as a second material, and its c still matches a's texture.
        Build.Add<MeshRenderer>("R4", root.transform).sharedMaterials = new[] { c, null };

        string Renderers(System.Action<SelectorRendererCondition> set) => Cull(root, set);
        // Root has no renderer and never appears in any result.
        Assert.Equal("R1,R3", Renderers(r => r.requireSingleMatetrial = true));
        Assert.Equal("R2,R4", Renderers(r => r.requireMultiMatetrial = true));
        Assert.Equal("R3,R4", Renderers(r => r.exceptMaterials.Add(a)));
        Assert.Equal("R1,R2", Renderers(r => r.expectMaterials.Add(a)));
        Assert.Equal("R1,R4", Renderers(r => r.exceptTextures.Add(stone)));
        Assert.Equal("R2,R3", Renderers(r => r.expectTextures.Add(stone)));
        // a uses Lit while b and c use Unlit, so dropping Lit removes R1 and R2 and keeps R4.
        Assert.Equal("R3,R4", Renderers(r => r.exceptShaders.Add(a.shader)));
        Assert.Equal("R2,R3,R4", Renderers(r => r.expectShaders.Add(b.shader)));
    }

    [Fact]
    public void MeshFilterAndTextConditionsCull()
    {
        var root = Build.Go("Root");
        var rock = new Mesh { name = "Rock_LOD0" };
        Build.Add<MeshFilter>("F1", root.transform).sharedMesh = rock;
        Build.Add<MeshFilter>("F2", root.transform).sharedMesh = new Mesh { name = "Tree", subMeshCount = 2 };
        Build.Add<MeshFilter>("F3", root.transform).sharedMesh = new Mesh { name = "Rock_LOD1" };
        string Meshes(System.Action<SelectorMeshFilterCondition> set) => Cull(root, set);
        Assert.Equal("F1,F3", Meshes(c => c.requireSingleSubMesh = true));
        Assert.Equal("F2", Meshes(c => c.requireMultiSubMesh = true));
        // Meshes compare by instance, so F3's Rock_LOD1 is another mesh and stays.
        Assert.Equal("F2,F3", Meshes(c => c.exceptMeshs.Add(rock)));
        Assert.Equal("F1", Meshes(c => c.expectMeshs.Add(rock)));
        // The words are matched against mesh names here, since no object name contains Rock.
        Assert.Equal("F1", Meshes(c => { c.selfExceptWords.Add("LOD1"); c.selfExpectWords.Add("Rock"); }));

        var canvas = Build.Canvas("Canvas").gameObject;
        Font bold = Resources.Load<Font>("Bold"), thin = Resources.Load<Font>("Thin");
        var t1 = Build.Text("T1", canvas.transform);
        t1.font = bold;
        t1.fontStyle = FontStyle.Bold;
        Build.Text("T2", canvas.transform).font = thin;
        Build.Text("T3", canvas.transform).font = bold;
        string Texts(System.Action<SelectorTextCondition> set) => Cull(canvas, set);
        Assert.Equal("T1,T3", Texts(c => c.exceptFonts.Add(thin)));
        Assert.Equal("T2", Texts(c => c.expectFonts.Add(thin)));
        Assert.Equal("T2,T3", Texts(c => c.exceptFontsStyle.Add(FontStyle.Bold)));
        // Only T1 has the Bold style; T3 shares its font but not its style.
        Assert.Equal("T1", Texts(c => c.expectFontsStyle.Add(FontStyle.Bold)));
    }

    [Fact]
    public void TransformConditionComparesLocalValues()
    {
        var root = Build.Go("Sel");
        var parent = Item("P", root.transform).transform;
        parent.localEulerAngles = V(0, 90, 0);
        for (int i = 0; i < 3; i++)
        {
            var item = Item("I" + i, parent).transform;
            item.localPosition = V(i + 1, 0, 0);
            item.localEulerAngles = V(0, 30 * i, 0);
            item.localScale = Vector3.one * (i + 1);
        }
        // The cull method runs as the after action, once Select has collected. flag 1 keeps values
        // above targetValue, which is P at 90 and I2 at 60 against 45.
        string Compare(float value, int flag, System.Action<SelectorTransformCondition> run) => Cull<SelectorTransformCondition>(root, c => { c.targetValue = value; c.flag = flag; }, run);

        // the local rotation, not the world one (90 more under P)
        Assert.Equal("P,I2", Compare(45, 1, c => c.CullTranformLocalRotationY()));
        // flag 0 keeps equal values, and only I1 sits at x 2.
        Assert.Equal("I1", Compare(2, 0, c => c.CullTranformLocalPositionX()));
        Assert.Equal("I1", Compare(30, 0, c => c.CullTranformLocalRotationY()));
        // flag -1 keeps values below 2.5: scales 1, 1, 1 and 2.
        Assert.Equal("Sel,P,I0,I1", Compare(2.5f, -1, c => c.CullTranformLocalScaleZ()));
        // A flag of 5 keeps nothing.
        Assert.Equal("", Compare(1, 5, c => c.CullTranformLocalScaleY()));
    }
}
