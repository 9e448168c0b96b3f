/*
 * Tests the transform designer tools. Each test builds a small hierarchy, drives it by a direct
 * method call or a frame from Engine, then checks positions, angles, scales, active states or the
 * transforms found. Most expected values follow from a formula, such as a bounding-box centre,
 * per-axis follow factors, snap units, grid and ring layouts, or a stretch equal to distance over
 * unit length.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Tool;
using static TransformAdjustCalculation;
using static TransformProperties;

public class DesignerToolsTransformTests : World
{
    static Transform Go(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var t = Build.Go(name, parent).transform;
        // The world position is set after parenting, so under a moved parent the local position
        // would differ.
        t.position = position;
        return t;
    }

    [Fact]
    public void CenterTrackFollowsItemsAndDrivesPerAxisTrackers()
    {
        var center = Build.Add<TransformCenterPositionTrack>("Center");
        center.Reset();
        // These items give a bounding-box centre: x 0 to 4, y -2 to 2 and z 0 to 6 give (2, 0, 3),
        // not the mean (2, 0, 2).
        center.itemList.AddRange(new[] { Go("A"), Go("B", null, V(4, 2, 0)), Go("C", null, V(2, -2, 6)) });
        center.transform.eulerAngles = V(0, 40, 0);
        var track = Build.Add<TransformTrack>("Follower");
        track.transform.position = V(9, 9, 9);
        track.transform.eulerAngles = V(10, 0, 0);
        track.Reset();
        track.targetTrackPositionTransform = track.targetTrackRotationTransform = center.transform;
        // Per-axis factors: x = 2 * 2 = 4, y with factor 0 keeps the follower's own 9, and z = 1 *
        // 3.
        track.trackPositionFlag = V(2, 0, 1);
        // Only the yaw follows the centre's 40, and the follower's own pitch of 10 stays.
        track.trackRotationFlag = V(0, 1, 0);
        center.trackItems.Add(track);

        Engine.RunFrames(1);
        Near(V(2, 0, 3), center.transform.position);
        Near(V(4, 9, 3), track.transform.position);
        Near(V(10, 40, 0), track.transform.eulerAngles);
        // Moving A to x -4 widens the box to -4..4, so the centre x and the tracked x become 0.
        center.itemList[0].position = V(-4, 0, 0);
        Engine.RunFrames(1);
        Near(V(0, 9, 3), track.transform.position);
    }

    [Fact]
    public void AxisForwardFacesAndTurnsTarget()
    {
        var parent = Go("Parent");
        var target = Go("EyeTarget", parent, V(5, 0, 0));
        var eye = Build.Add<AxisForward>("Eye", parent);
        eye.Reset();
        // Reset picks up the target at x 5, so one frame turns the eye to yaw 90.
        Engine.RunFrames(1);
        Assert.Equal(90f, eye.transform.eulerAngles.y, 2);

        eye.transform.rotation = Quaternion.identity;
        eye.itemRotaitonOption = AxisForward.TargetRotaitonOption.None;
        eye.targetRotaitonOption = AxisForward.TargetRotaitonOption.InverseRotation;
        // With these options the eye stays put and the target takes the inverse turn, -90, read
        // back as 270.
        eye.LookForwardWithAxis();
        Assert.Equal(0f, eye.transform.eulerAngles.y, 2);
        Assert.Equal(270f, target.eulerAngles.y, 2);
    }

    [Fact]
    public void ActiveTrackMirrorsDetectedObject()
    {
        GameObject detect = Build.Go("Detect"), same = Build.Go("Same"), inverse = Build.Go("Inverse"), go = Build.Go("Track");
        // Kept inactive while being wired up, so the first activation finds every field set.
        go.SetActive(false);
        var track = go.AddComponent<ActiveTrack>();
        track.detectItem = detect;
        track.sameActiveItems.Add(same);
        track.inverseActiveItems.Add(inverse);

        go.SetActive(true);
        // Applied as soon as the object is enabled, before any frame runs.
        Assert.Equal("True False", same.activeSelf + " " + inverse.activeSelf);
        detect.SetActive(false);
        Engine.RunFrames(1);
        Assert.Equal("False True", same.activeSelf + " " + inverse.activeSelf);
    }

    [Fact]
    public void AnchorMovesParentNotChildren()
    {
        var anchor = Build.Add<AnchorLocalPosition>("Anchor");
        anchor.transform.position = V(4, 2, 6);
        var child = Go("Child", anchor.transform, V(5, 2, 6));
        anchor.anchorValue = V(0.5f, 1, 0);

        anchor.SetToAnchorPositionWithoutChangeChildren();

        Near(V(2, 2, 0), anchor.transform.localPosition);
        // The child keeps its world position even though its parent moved.
        Near(V(5, 2, 6), child.position);
    }

    [Fact]
    public void SnapTransformValueRoundsToUnits()
    {
        var snap = Build.Add<SnapTransformValue>("Snap");
        var t = snap.transform;
        t.localPosition = V(1.234f, 0.26f, -0.74f);
        t.localEulerAngles = V(0, 47, 0);
        t.localScale = V(1.04f, 1, 1);
        snap.localPositionSnapUnit = V(0.5f, 0.5f, 0);
        snap.localRotationSnapUnit = Vector3.one * 45;
        snap.localScaleSnapUnit = Vector3.one * 0.1f;

        snap.SnapValue();

        // The 0.5 unit rounds 1.234 to 1 and 0.26 to 0.5, a 0 unit leaves z as it is, 47 degrees
        // goes to 45 and 1.04 to 1.
        Near(new[] { V(1, 0.5f, -0.74f), V(0, 45, 0), Vector3.one }, new[] { t.localPosition, t.localEulerAngles, t.localScale });
    }

    [Fact]
    public void TransformAdjustCalculatesUndoesAndRandomizes()
    {
        var adjust = Build.Add<TransformAdjust>("Item");
        var t = adjust.transform;
        t.localPosition = V(1, 1, 1);
        Vector3 Apply(TransformProperties property, TransformAdjustCalculation calculation, Vector3 value)
        {
            adjust.targetProperties = property;
            adjust.targetCaculation = calculation;
            adjust.adjustValue = value;
            adjust.Adjust();
            return adjust.CurrentValue;
        }
        Near(V(2, 3, 4), Apply(Position, Addition, V(1, 2, 3)));
        adjust.UndoLastAdjust();
        Near(V(1, 1, 1), t.localPosition);
        // A second undo restores the value the first one undid, so undo toggles between the last
        // two values.
        adjust.UndoLastAdjust();
        Near(V(2, 3, 4), t.localPosition);
        Apply(Scale, multiply, V(2, 0.5f, 1));
        // (2, 0.5, 1) divided by (4, 0, 1): x and z are divided, while y, divided by 0, stays at
        // 0.5.
        Near(V(0.5f, 0.5f, 1), Apply(Scale, Divide, V(4, 0, 1))); // no division by 0
        adjust.targetSpace = TransformAdjustSpace.World;
        Apply(Rotaition, SetValue, V(0, 30, 0));
        Near(V(0, 30, 0), t.eulerAngles);

        var random = Build.Add<TransformAdjustRandom>("Random");
        random.randomStartValue = V(1, 1, 1);
        random.randomEndValue = V(2, 2, 2);
        Engine.RunFrames(1);
        var p = random.transform.localPosition;
        // Only x and z are checked against the 1 to 2 range.
        Assert.True(p.x >= 1 && p.x <= 2 && p.z >= 1 && p.z <= 2, p.ToString());
    }

    [Fact]
    public void SearchLocalRebindsByPathWithReplacements()
    {
        var source = Build.Add<SearchLocalTransform>("Source");
        var wheel = Go("Wheel", Go("Body", source.transform), V(1, 0, 0));
        var lamp = Go("Lamp", source.transform);
        lamp.gameObject.SetActive(false);
        source.targetList = new[] { wheel, lamp };
        // Paths are relative to the source and joined with /.
        source.FreshPathList();
        Assert.Equal(new[] { "Body/Wheel", "Lamp" }, source.childPathList);

        // its values pasted onto a copy whose wheel has another name
        var copy = Build.Add<SearchLocalTransform>("Copy");
        var tyre = Go("Tyre", Go("Body", copy.transform));
        var copyLamp = Go("Lamp", copy.transform);
        // The copy still points at the source's transforms until SearchLocal rebinds them by path.
        copy.targetList = (Transform[])source.targetList.Clone();
        copy.childPathList.AddRange(source.childPathList);
        copy.oldStrings.Add("Wheel");
        // oldStrings and newStrings pair up by index, turning Body/Wheel into Body/Tyre.
        copy.newStrings.Add("Tyre");
        copy.trackActiveValue = true;

        copy.SearchLocal();

        Assert.Equal(new[] { tyre, copyLamp }, copy.targetList);
        Assert.Equal(new[] { "Body/Tyre", "Lamp" }, copy.childPathList);
        // Tyre takes the old wheel's local position, and with trackActiveValue the lamp takes its
        // inactive state.
        Near(V(1, 0, 0), tyre.localPosition);
        Assert.False(copyLamp.gameObject.activeSelf);
    }

    [Fact]
    public void GridLaysOutActiveChildrenAndFollowsChanges()
    {
        var grid = Build.Add<GridSetPosition>("Grid");
        grid.targetRoot = grid.transform;
        grid.columnCount = grid.rowCount = 2;
        grid.offset = V(10, 5, 10);
        var items = Enumerable.Range(0, 5).Select(i => Go("I" + i, grid.transform)).ToArray();

        Engine.RunFrames(1);
        // A 2 x 2 layer fills x first, then z, and the fifth item starts a layer 5 higher.
        Near(new[] { V(0, 0, 0), V(10, 0, 0), V(0, 0, 10), V(10, 0, 10), V(0, 5, 0) }, items.Select(t => t.localPosition));
        items[1].gameObject.SetActive(false);
        grid.centerPosition = true;
        Engine.RunFrames(1);
        // The inactive item is skipped, the four others fill one layer, and centring shifts that
        // layer back by half of (10, 10).
        Near(new[] { V(-5, 0, -5), V(5, 0, -5), V(-5, 0, 5), V(5, 0, 5) }, new[] { 0, 2, 3, 4 }.Select(i => items[i].localPosition));
    }

    [Fact]
    public void SetPositionCirclesSpacesRingsEvenly()
    {
        var circles = Build.Add<SetPositionCircles>("Circles");
        circles.targetRoot = circles.transform;
        circles.circleElementInitCount = 7;
        circles.radiuSetting = V(2, 0, 0);
        circles.radiuSettingBetweenCircle = circles.positionSettingBetweenCircle = V(1, 0, 0);
        var items = Enumerable.Range(0, 8).Select(i => Go("I" + i, circles.transform)).ToArray();

        Engine.RunFrames(1);

        float angle = 360f / 7 * 6;
        // Item 6 of the first ring of 7 is turned six sevenths of a full turn from the ring's
        // start at +z, radius 2.
        Near(Quaternion.Euler(0, angle, 0) * V(0, 0, 2), items[6].localPosition);
        // the second ring: one unit wider and one higher
        Near(V(0, 1, 3), items[7].localPosition);
        // rings that shrink below one item keep one each
        circles.circleElementCountOffset = -6;
        // With -6, the second ring holds 7 - 6 = 1 item and the third ring also holds 1, so I8
        // opens the third ring at radius 4 and height 2.
        var last = Go("I8", circles.transform);
        Engine.RunFrames(1);
        Near(V(0, 1, 3), items[7].localPosition);
        Near(V(0, 2, 4), last.localPosition);
    }

    [Fact]
    public void LineItemTrackPointsAndStretches()
    {
        var parent = Go("Parent");
        var dot = Go("LineTarget", parent, V(0, 0, 4));
        var line = Build.Add<LineItemTrack>("Line", parent);
        line.SendMessage("Reset");
        line.AutoFindTarget();
        line.unitLength = 2;

        Engine.RunFrames(1);
        // A distance of 4 over a unit length of 2 gives a z scale of 2.
        Assert.Equal(2f, line.transform.localScale.z, 3);
        dot.position = V(3, 0, 0);
        Engine.RunFrames(1);
        Near(Vector3.right, line.transform.forward);
        // Now 3 units away along +x, the line turns to face the target and scales to 3 / 2.
        Assert.Equal(1.5f, line.transform.localScale.z, 3);
    }

    [Fact]
    public void FinalPositionFindsLatestEnabledOfType()
    {
        var first = Build.Add<FinalPosition>("First");
        var second = Build.Add<FinalPosition>("Second");
        // The enabled component added last wins among those of the type, and both start as Money
        // here.
        Assert.Same(second, FinalPosition.GetFinalPosition(FinalPosition.PositionType.Money));
        second.enabled = false;
        Assert.Same(first, FinalPosition.GetFinalPosition(FinalPosition.PositionType.Money));

        var window = Go("FWindow");
        // With no FWindow-typed component, the object named FWindow is returned.
        Assert.Same(window, FinalPosition.GetFWindow());
        second.positionType = FinalPosition.PositionType.FWindow;
        second.enabled = true;
        // Once a component has the FWindow type, its transform is preferred over the named object.
        Assert.Same(second.transform, FinalPosition.GetFWindow());
    }
}
