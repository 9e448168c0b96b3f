/*
 * Tests the terrain and animation designer components. Each test builds a scene through Build,
 * drives it by calling a component method or by letting Engine run frames or seconds, then reads
 * back terrain heights, alphamaps, animator IK values or joint limits. NewTerrain puts its 33 x 33
 * height samples one world unit apart, so GetHeight(9, 9) reads the point 9 units in on x and z.
 * Heights are divided by the terrain height of 10 before rounding, so 0.4 means 4 units.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static TerrainPlaneSetter;
using static Tool;

public class DesignerToolsTerrainTests : World
{
    // A 32 x 32 terrain of 33 x 33 heights (one unit apart), 10 high.
    static Terrain NewTerrain()
    {
        var terrain = Build.Add<Terrain>("Terrain");
        terrain.terrainData = new TerrainData { size = V(32, 10, 32) };
        return terrain;
    }

    static void Flat(TerrainData data)
    {
        var heights = new float[33, 33];
        // Walks all 1089 cells with one index, row i / 33 and column i % 33; 0.5 is a normalized
        // height, which is 5 world units on this terrain.
        for (int i = 0; i < heights.Length; i++)
            heights[i / 33, i % 33] = 0.5f;
        data.SetHeights(0, 0, heights);
    }

    [Fact]
    public void TerrainDataViewerListsData()
    {
        var terrain = NewTerrain();
        var data = terrain.terrainData;
        GameObject oak = Build.Go("Oak"), pine = Build.Go("Pine"), grass = Build.Go("Grass");
        var sand = new Texture2D(1, 1);
        data.treePrototypes = new[] { new TreePrototype { prefab = oak }, new TreePrototype { prefab = pine } };
        // The three instances use prototypes 1, 0 (the default) and 1; the expected "3 0,1" counts
        // every instance but lists each id once, in ascending order.
        data.treeInstances = new[] { new TreeInstance { prototypeIndex = 1 }, new TreeInstance(), new TreeInstance { prototypeIndex = 1 } };
        data.splatPrototypes = new[] { new SplatPrototype { texture = sand } };
        // Both detail prototypes share one object and one texture, and the asserts expect each of
        // them listed only once.
        data.detailPrototypes = new[] { new DetailPrototype { prototype = grass, prototypeTexture = sand }, new DetailPrototype { prototype = grass, prototypeTexture = sand } };
        var viewer = terrain.gameObject.AddComponent<TerrainDataViewer>();
        viewer.Reset();

        viewer.FreshData();

        Assert.Equal(new[] { oak, pine }, viewer.prefabs);
        Assert.Equal("3 0,1", viewer.treeCount + " " + string.Join(",", viewer.treeId));
        Assert.Equal(new[] { sand }, viewer.terrainTextures);
        Assert.Equal(new[] { grass }, viewer.detailObject);
        Assert.Equal(new Texture[] { sand }, viewer.detailTexture);
    }

    [Fact]
    public void TerrainPlaneSetterFitsHeightsToColliders()
    {
        var data = NewTerrain().terrainData;
        var plate = Build.Add<BoxCollider>("Plate");
        // The plate spans x and z 8 to 12, with its bottom face at y 3 and its top at 4.
        plate.transform.position = V(10, 3.5f, 10);
        plate.size = V(4, 1, 4);
        // The Peak child (default size 1) spans 9.5 to 10.5 with faces at 5 and 6; Roof, at 8, is
        // not under the plate's object and its top never shows in the fitted heights.
        Child<BoxCollider>("Peak", plate).transform.position = V(10, 5.5f, 10);
        Build.Add<BoxCollider>("Roof").transform.position = V(10, 8, 10);
        var setter = plate.gameObject.AddComponent<TerrainPlaneSetter>();
        setter.Reset();
        // heights under the plate, under the peak and outside
        string Fit()
        {
            setter.SetTerrainPlane();
            // Samples x = z = 9 (plate only), 10 (plate and peak) and 5 (neither).
            return string.Join(" ", new[] { 9, 10, 5 }.Select(i => Round(data.GetHeight(i, i) / 10)));
        }

        // Up faces: the highest top wins under the peak (6 over 4), and the outside point keeps
        // its starting height of 0.
        Assert.Equal("0.4 0.6 0", Fit());
        Assert.Equal(1f, setter.currentProcess);
        setter.detectFace = TerrainColliderDetectFace.DownFace;
        setter.availablePointHighAdjustOffset = 0.5f;
        // Down faces with a 0.5 offset: the lowest bottom wins even under the peak, 3 + 0.5 = 3.5,
        // so both covered points read 0.35.
        Assert.Equal("0.35 0.35 0", Fit());

        setter.detectFace = TerrainColliderDetectFace.UpFace;
        setter.availablePointHighAdjustOffset = 0;
        setter.setterMode = TerrainSetterMode.OnlyIncreaseHeight;
        Flat(data);
        // Against a flat 5, the plate top of 4 would lower the ground and is skipped, the peak top
        // of 6 raises it, and the outside point stays at 0.5.
        Assert.Equal("0.5 0.6 0.5", Fit());

        Flat(data);
        // With cancelFlag set, the run leaves every height as it was and then clears the flag.
        setter.cancelFlag = true;
        Assert.Equal("0.5 0.5 0.5", Fit());
        Assert.False(setter.cancelFlag);
        setter.targetTerrain = null;
        setter.SetTerrainPlane();
        Assert.True(Logged("Error terrain is null"));
    }

    [Fact]
    public void HeightMapAndTexturePaintFromOneChannel()
    {
        var terrain = NewTerrain();
        var data = terrain.terrainData;
        data.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype() };
        var heightMap = terrain.gameObject.AddComponent<TerrainHeightMap>();
        heightMap.Reset();
        // Two pixels, red then green; Clamp keeps each end from blending with the opposite edge.
        heightMap.heightMapTexture = new Texture2D(2, 1) { wrapMode = TextureWrapMode.Clamp };
        heightMap.heightMapTexture.SetPixels(new[] { Color.red, Color.green });
        heightMap.targetMask = TerrainHeightMap.ChanelMask.G;
        // Only the green channel is read, which is 0 on the left pixel and 1 on the right, and the
        // offset is added to it.
        heightMap.addjustOffset = 0.1f;
        var texture = terrain.gameObject.AddComponent<TerrainTexture>();
        texture.Reset();
        texture.alphaMapTexture = new Texture2D(1, 1);
        texture.alphaMapTexture.SetPixel(0, 0, new Color(0.75f, 0, 0));
        // Red 0.75 is painted into layer 1 of two.
        texture.terrainTextureIndex = 1;

        Engine.RunFrames(1);

        // Row 5 at x 0, 16 and 32 reads 0 + 0.1, 0.5 + 0.1, and 1 + 0.1 held to the top of 1.
        Assert.Equal(new[] { 0.1f, 0.6f, 1f }, new[] { 0, 16, 32 }.Select(x => Round(data.GetHeight(x, 5) / 10)));
        var map = data.GetAlphamaps(3, 3, 1, 1);
        // The painted layer takes 0.75 and the one other layer the remaining 0.25.
        Assert.Equal("0.25 0.75", map[0, 0, 0] + " " + map[0, 0, 1]);

        // painting the base layer of a fresh terrain gives the rest to the others evenly
        var fresh = NewTerrain();
        fresh.terrainData.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype(), new SplatPrototype() };
        var paint = fresh.gameObject.AddComponent<TerrainTexture>();
        paint.Reset();
        paint.alphaMapTexture = texture.alphaMapTexture;
        Engine.RunFrames(1);
        map = fresh.terrainData.GetAlphamaps(3, 3, 1, 1);
        // With no index set, layer 0 takes 0.75 and the other two layers split the remaining 0.25
        // as 0.125 each.
        Assert.Equal("0.75 0.125 0.125", map[0, 0, 0] + " " + map[0, 0, 1] + " " + map[0, 0, 2]);
    }

    [Fact]
    public void AnimatorIKControlAppliesGoalsAndHints()
    {
        var ik = Build.Add<AnimatorIKControl>("Body");
        ik.animator = ik.GetComponent<Animator>();
        var hand = Build.Add<MeshRenderer>("HandGoal");
        hand.transform.position = V(1, 2, 3);
        var elbow = Build.Go("ElbowHint").transform;
        elbow.position = V(0, 1, 0);
        ik.iKConfigures.Add(new IKConfigure { ikActive = true, targetIk = AvatarIKGoal.LeftHand, targetTransform = hand.transform, weight = 0.8f });
        ik.iKHintConfigures.Add(new IKHintConfigure { ikActive = true, targetIkHint = AvatarIKHint.LeftElbow, targetTransform = elbow });

        Engine.RunFrames(1);

        var animator = ik.animator;
        // The goal's renderer is hidden while the IK runs, and EnableRender turns it back on.
        Assert.False(hand.enabled);
        Near(V(1, 2, 3), animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Near(V(0, 1, 0), animator.GetIKHintPosition(AvatarIKHint.LeftElbow));
        // Position and rotation both take the 0.8 weight; the hint, given no weight, sits at 1.
        Assert.Equal("0.8 0.8 1", animator.GetIKPositionWeight(AvatarIKGoal.LeftHand) + " " + animator.GetIKRotationWeight(AvatarIKGoal.LeftHand) + " " + animator.GetIKHintPositionWeight(AvatarIKHint.LeftElbow));
        ik.EnableRender();
        Assert.True(hand.enabled);
    }

    [Fact]
    public void AnimatorStatePreviewPlaysAndCrossFades()
    {
        var preview = Build.Add<AnimatorStatePreview>("Preview");
        var animator = preview.targetAnimator = preview.gameObject.AddComponent<Animator>();

        preview.PlayState("Run");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
        // A 0.25 second cross-fade puts the animator in transition towards Jump at once, and 0.3
        // seconds later Jump is current.
        preview.CrossState("Jump", 0.25f);
        Assert.True(animator.IsInTransition(0));
        Assert.True(animator.GetNextAnimatorStateInfo(0).IsName("Jump"));
        Engine.RunSeconds(0.3f);
        Assert.False(animator.IsInTransition(0));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
    }

    [Fact]
    public void TwistLimitAdjustRecentresOnNewBody()
    {
        var joint = Build.Add<CharacterJoint>("Joint");
        // added at run time, where the engine sends no Reset
        joint.gameObject.AddComponent<TwistLimitAdjust>();
        Rigidbody left = Build.Add<Rigidbody>("Left"), right = Build.Add<Rigidbody>("Right"), far = Build.Add<Rigidbody>("Far");
        left.transform.eulerAngles = V(0, 30, 0);
        right.transform.eulerAngles = V(0, -30, 0);
        far.transform.eulerAngles = V(0, 60, 0);

        string Limits(Rigidbody body)
        {
            // Swaps the connected body and lets one frame pass so the component can re-centre the
            // limits.
            joint.connectedBody = body;
            Engine.RunFrames(1);
            return Round(joint.lowTwistLimit.limit) + " " + Round(joint.highTwistLimit.limit);
        }
        // Each pair is the negated body yaw plus and minus 45: yaw 30 gives -75 and 15, yaw -30
        // gives -15 and 75, yaw 60 gives -105 and -15.
        Assert.Equal("-75 15", Limits(left));
        Assert.Equal("-15 75", Limits(right));
        Assert.Equal("-105 -15", Limits(far));
        // Returning to the right body gives the same pair, so the limits are not built on top of
        // the previous ones.
        Assert.Equal("-15 75", Limits(right));
    }
}
