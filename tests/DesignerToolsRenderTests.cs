using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;
using Xunit;
using static Tool;

public class DesignerToolsRenderTests : World
{
    /// <summary>
    /// The mesh has three zero vertices and count*3 indices, so its triangle count is count;
    /// positions do not matter here.
    /// </summary>
    static Mesh Triangles(int count) => new Mesh { vertices = new Vector3[3], triangles = new int[count * 3] };

    [Fact]
    public void SortingLayerSetterSetsOneLayer()
    {
        var root = Build.Add<SetSortingLayerAndOrder>("Root");
        var a = Child<MeshRenderer>("A", root);
        a.sortingOrder = 3;
        var b = Child<SpriteRenderer>("B", root);
        b.gameObject.SetActive(false);
        // B is deactivated before the list is gathered, yet the expected result gives it the layer
        // too, so inactive renderers are expected in the list; each sorting order (3 and 0) is
        // left unchanged.
        root.GetRendererList();
        root.targetLayer = "Bg";
        root.SetSameSortingLayer();
        Assert.Equal("Bg:3 Bg:0", a.sortingLayerName + ":" + a.sortingOrder + " " + b.sortingLayerName + ":" + b.sortingOrder);
    }

    [Fact]
    public void TriangleCounterRenamesWithCount()
    {
        var counter = Build.Add<TriangleCounter>("Car:99");
        counter.gameObject.AddComponent<MeshFilter>().sharedMesh = Triangles(2);
        Child<MeshFilter>("Body", counter).sharedMesh = Triangles(4);
        var skin = Child<SkinnedMeshRenderer>("Skin", counter);
        skin.sharedMesh = Triangles(1);
        skin.gameObject.SetActive(false);
        // The text after the colon is replaced by the count: 2 for the object's own mesh, 2+4=6
        // with children, and 6+1=7 once the inactive skinned mesh also counts.
        counter.CountTriangle();
        Assert.Equal("Car:2", counter.name);
        counter.includeChildrend = true;
        counter.CountTriangle();
        Assert.Equal("Car:6", counter.name);
        counter.includeInactive = true;
        counter.CountTriangle();
        Assert.Equal("Car:7", counter.name);
    }

    [Fact]
    public void TagsAndLayersFixerReappliesByName()
    {
        var fixer = Build.Add<TagsAndLayersFixer>("Fixer");
        var car = Build.Go("Car");
        var wheel = Build.Go("Wheel", car.transform);
        car.tag = "Player";
        car.layer = 4;
        wheel.tag = "Finish";
        wheel.layer = 5;
        fixer.roots.Add(car.transform);
        // The cache is taken while the tags and layers are set and both are then reset, so the
        // values seen later can only come from the cache.
        fixer.CacheTagsAndLayers();
        car.tag = wheel.tag = "Untagged";
        car.layer = wheel.layer = 0;

        // a copy of the object (as the editor makes) keeps the cache
        Object.Instantiate(fixer).UseCacheTagsAndLayers();

        Assert.Equal("Player:4 Finish:5", car.tag + ":" + car.layer + " " + wheel.tag + ":" + wheel.layer);
        // After the rename no cache entry matches "Truck", and caching again with layer 9 is
        // expected to report it as an empty layer index.
        car.name = "Truck";
        fixer.UseCacheTagsAndLayers();
        wheel.layer = 9;
        fixer.CacheTagsAndLayers();
        Assert.True(Logged("Can not find Data of Truck") && Logged("Error Empty Layer Index of 9"));
    }

    [Fact]
    public void OrthoCameraSetterMakesPixelCamera()
    {
        var setter = Build.Add<OrthoCameraSetter>("Camera");
        var camera = setter.gameObject.AddComponent<Camera>();
        setter.targetWidth = 800;
        setter.targetHeight = 600;

        // One frame lets the setter run; for 800x600 it should give orthographic size 300 (half
        // the height), far plane 10000 and the camera at (400, 300, -1500).
        Engine.RunFrames(1);

        Assert.True(camera.orthographic);
        Assert.Equal("300 10000", camera.orthographicSize + " " + camera.farClipPlane);
        Near(V(400, 300, -1500), camera.transform.position);
        Assert.Equal(new Vector2(800, 600), OrthoCameraSetter.screenSize);
    }

    [Fact]
    public void SkyBoxRotatesAndRestores()
    {
        Material first = Mat(), second = Mat();
        first.SetFloat("_Rotation", 10);
        second.SetFloat("_Rotation", 200);
        RenderSettings.skybox = first;
        var sky = Build.Add<SkyBoxRotationControl>("Sky");
        sky.detectRenderSettingSkybox = true;
        sky.speed = 60;

        // At 60 degrees per second, one second adds 60 to the first skybox's 10, giving 70,
        // compared to whole units.
        Engine.RunSeconds(1);
        Assert.Equal(70f, first.GetFloat("_Rotation"), 0);
        // The switch is expected to be noticed: the first material goes back to its original 10,
        // and the second turns from 200 to 260.
        RenderSettings.skybox = second;
        Engine.RunSeconds(1);
        Assert.Equal(10f, first.GetFloat("_Rotation"));
        Assert.Equal(260f, second.GetFloat("_Rotation"), 0);
        // Destroying the controller should restore the current skybox's starting rotation, 200.
        Object.Destroy(sky.gameObject);
        Engine.RunFrames(1);
        Assert.Equal(200f, second.GetFloat("_Rotation"));
    }

    [Fact]
    public void BgMoverScrollsPlaneTexture()
    {
        var plane = Spline("Bg", null, V(0, 0, 0), V(8, 0, 0), V(8, 4, 0), V(0, 4, 0)).gameObject.AddComponent<CurvySplinePlaneMaker>();
        // Reset runs before textureUnitSize is set, which makes one texture repeat cover 4 by 2
        // world units.
        plane.Reset();
        plane.textureUnitSize = new Vector2(4, 2);
        var mover = Build.Go("Mover");
        mover.SetActive(false);
        mover.transform.position = V(5, 0, 0);
        var bg = mover.AddComponent<BgMover>();
        bg.planeMaker = plane;
        var material = bg.targetMaterial = Mat();
        material.mainTextureOffset = new Vector2(0.1f, 0);
        mover.SetActive(true);

        Engine.RunFrames(1);
        Near(V(8, 4, 0), plane.targetMeshFilter.sharedMesh.bounds.size);
        Assert.Equal(new Vector2(0.1f, 0), material.mainTextureOffset);
        // Moving by (1, 0.5) shifts the offset by 1/4 and 0.5/2 texture units: 0.1+0.25 = 0.35 and
        // 0+0.25 = 0.25.
        mover.transform.position = V(6, 0.5f, 0);
        Engine.RunFrames(1);
        Near(V(0.35f, 0.25f, 0), material.mainTextureOffset);
        // Destroying the mover should put the material back at its starting offset (0.1, 0).
        Object.Destroy(mover);
        Engine.RunFrames(1);
        Assert.Equal(new Vector2(0.1f, 0), material.mainTextureOffset);
    }

    [Fact]
    public void BatchSceneCombinesAfterItsDelay()
    {
        var scene = Build.Add<BatchScene>("Scene");
        scene.delayTime = 0.5f;
        var rock = Child<MeshRenderer>("Rock", scene);
        rock.gameObject.AddComponent<MeshFilter>().sharedMesh = Triangles(1);
        // With a 0.5 s delay nothing is batched at 0.3 s, but the rock is batched by 0.6 s.
        Engine.RunSeconds(0.3f);
        Assert.False(rock.isPartOfStaticBatch);
        Engine.RunSeconds(0.3f);
        Assert.True(rock.isPartOfStaticBatch);
    }

    [Fact]
    public void ItemFlashBlinksThenStaysOn()
    {
        var flash = Build.Add<ItemFlash>("Item");
        var body = Child<MeshRenderer>("Body", flash);
        // With time scale 0 the flash must still advance: after one frame the body is off, by 0.25
        // s it is on again, and after the 1 s flash it stays on with inFlashing cleared.
        Time.timeScale = 0;
        flash.StartFlash(1);

        Engine.RunFrames(1);
        Assert.False(body.enabled);
        Engine.RunSeconds(0.25f);
        Assert.True(body.enabled);
        Engine.RunSeconds(1);
        Assert.True(body.enabled && !flash.inFlashing);
    }

    [Fact]
    public void SpriteAnimationPlaysLoopsThenStops()
    {
        var data = Build.Add<SpriteAnimationData>("Data");
        var frames = new[] { "S0", "S1", "S2" }.Select(Resources.Load<Sprite>).ToList();
        data.spriteList.AddRange(frames);
        data.stopSprite = Resources.Load<Sprite>("Stop");
        data.fpsCountPerSecond = 10;
        // Three frames at 10 fps give a length reported as the text "0.3 seconds".
        data.CaculateAnimationInfo();
        Assert.Equal("0.3 seconds", data.animationLength);
        var image = Build.Ui<Image>("Image", null);
        var anim = image.gameObject.AddComponent<SpriteAnimation>();
        anim.Reset();
        anim.spriteDatas = data;
        anim.loop = 2;

        // At 10 fps, 0.15 s falls on frame index 1; by 0.65 s two 0.3 s loops are done, so
        // playback stops on stopSprite.
        Engine.RunSeconds(0.15f);
        Assert.Same(frames[1], image.sprite);
        Engine.RunSeconds(0.5f);
        Assert.False(anim.playing);
        Assert.Same(data.stopSprite, image.sprite);
        // Play(1) shows the first frame at once, without waiting for a frame to run.
        anim.Play(1);
        Assert.Same(frames[0], image.sprite);
        // played backwards, the loops count down as well
        anim.speed = -1;
        Engine.RunSeconds(0.5f);
        Assert.False(anim.playing);
        // data whose info was never calculated plays at its own rate
        anim.speed = 1;
        anim.spriteDatas = Build.Add<SpriteAnimationData>("Raw");
        anim.spriteDatas.spriteList.AddRange(frames);
        // After 0.15 s the second frame is expected, the same timing as with the calculated data.
        anim.Play(-1);
        Engine.RunSeconds(0.15f);
        Assert.Same(frames[1], image.sprite);
    }

    [Fact]
    public void ColorShowListsColorAndHsvRoundTrips()
    {
        var text = Build.Text("Text", null);
        text.color = new Color32(255, 128, 0, 255);
        var show = text.gameObject.AddComponent<ColorShow>();
        // Reset is sent as a message, and one frame runs before the colour is read.
        show.SendMessage("Reset");
        Engine.RunFrames(1);
        show.AddColorValueStringToText();
        show.AddColorValueStringToText();
        // Each call appends the text colour as 0-255 components, joins the lines with a newline,
        // and adds one entry to colorList.
        Assert.Equal("255, 128, 0, 255\n255, 128, 0, 255", text.text);
        Assert.Equal(2, show.colorList.Count);
        show.ClearText();
        Assert.Equal("", text.text);

        // For orange (255, 128, 0) the hue is 60 × (G−B)/(max−min) = 60 × 128/255 ≈ 30.12 degrees;
        // converting back should give the same channels within Near's tolerance.
        var hsv = HSVUtil.ConvertRgbToHsv(text.color);
        Assert.Equal(30.12, hsv.H, 2);
        var back = HSVUtil.ConvertHsvToRgb(hsv.H, hsv.S, hsv.V, 1);
        Near(V(1, 128 / 255f, 0), V(back.r, back.g, back.b));
    }

    [Fact]
    public void CreateDisplayCarStripsParts()
    {
        var car = Build.Add<CreateDisplayCar>("Car");
        car.gameObject.AddComponent<BoxCollider>();
        var body = Child<BoxCollider>("Body", car);
        car.objlist.Add(Child<MeshRenderer>("Light", body).transform);
        // Light's path is recorded relative to the car, as "Body/Light".
        car.GetObjectPath();
        Assert.Equal(new[] { "Body/Light" }, car.deletedObjectPaths);
        car.components.AddRange(new[] { "Transform", "BoxCollider" });
        car.childComponents.AddRange(new[] { "BoxCollider", "NoSuchType" });

        // Afterwards no collider is left on the car or on Body, the recorded Light path is gone,
        // and the unknown type name only logs an error.
        car.CreateDisplayObj();

        Assert.Empty(car.GetComponentsInChildren<Collider>());
        Assert.Null(body.transform.Find("Light"));
        Assert.True(Logged("get Compoennt Error NoSuchType"));
    }

    [Fact]
    public void TriggerCheckerReportsFirstMatchInAndOut()
    {
        var checker = Build.Add<ColliderTriggerChecker>("Checker");
        checker.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        checker.colliderType = ColliderTriggerChecker.ColliderType.OnlyCollider;
        checker.specialName = "Car";
        checker.targetLayer = 1 << 4;
        checker.targetTag.Add("Player");
        var events = new List<string>();
        checker.triggerInColliderAction.AddListener(c => events.Add("in " + c.name));
        checker.triggerExitColliderAction.AddListener(c => events.Add("out " + c.name));
        // Every body is a Player-tagged box; CarB is on layer 0, Truck lacks the special name and
        // CarC is a trigger, so only CarA meets every condition.
        BoxCollider Body(string name, int layer = 4, bool trigger = false)
        {
            var box = Build.Add<BoxCollider>(name);
            box.isTrigger = trigger;
            box.gameObject.layer = layer;
            box.tag = "Player";
            return box;
        }
        var car = Body("CarA");
        Body("CarB", 0);
        Body("Truck");
        Body("CarC", 4, true);

        // Three frames let the entries register; moving CarA 10 units away should then produce the
        // single exit.
        Engine.RunFrames(3);
        car.transform.position = V(10, 0, 0);
        Engine.RunFrames(3);

        // Only CarA enters and leaves; the other bodies raise no event.
        Assert.Equal(new[] { "in CarA", "out CarA" }, events);
    }
}
