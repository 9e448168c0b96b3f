using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DemoAndPrefabNodeTests : World
{
    [Fact]
    public void BasicsMovesBothCubesByTheSameRelativeYoyo()
    {
        var demo = Build.Add<Basics>("Demo");
        demo.cubeA = new GameObject("A").transform;
        demo.cubeB = new GameObject("B").transform;
        demo.cubeB.position = new Vector3(1, 0, 0);

        // At about 1.05 s both cubes are expected near the turning point of the yoyo, each offset
        // by (-2, 2, 0) from its start; the 0.15 tolerance allows for frame stepping.
        Engine.RunSeconds(1.05f);
        Assert.True(Vector3.Distance(demo.cubeA.position, new Vector3(-2, 2, 0)) < 0.15f);
        Assert.True(Vector3.Distance(demo.cubeB.position, new Vector3(-1, 2, 0)) < 0.15f);
        // After about 2 s in total both are near their starts again, and the gap between them is
        // still (1, 0, 0), so both moved by the same relative offset all along.
        Engine.RunSeconds(0.95f);
        Assert.True(Vector3.Distance(demo.cubeA.position, Vector3.zero) < 0.3f);
        Assert.True(Vector3.Distance(demo.cubeB.position - demo.cubeA.position, new Vector3(1, 0, 0)) < 0.01f);
    }

    [Fact]
    public void SequenceLastsTwoSecondsAndFourYoyoLoopsEndAtTheStart()
    {
        var demo = Build.Add<Sequences>("Demo");
        demo.target = new GameObject("Target").transform;

        // Just past 2 s the sequence is expected to be finished, with the target at (4, 2, 0) and
        // its y scale at 0.2.
        Engine.RunSeconds(2.02f);
        Assert.True(Vector3.Distance(demo.target.position, new Vector3(4, 2, 0)) < 0.1f);
        Assert.Equal(0.2f, demo.target.localScale.y, 2);
        // Seven more seconds cover the remaining yoyo loops; with four loops the target ends back
        // at the origin with y scale 1.
        Engine.RunSeconds(7f);
        Assert.True(Vector3.Distance(demo.target.position, Vector3.zero) < 0.01f);
        Assert.Equal(1f, demo.target.localScale.y, 3);
    }

    /// <summary>
    /// The fields here are the targets of exData entries, matched by the entry's Name.
    /// </summary>
    class Probe : EasyPrefabExData
    {
        public bool flag;
        public float speed;
        public int count;
        public string label;
        public List<int> steps;
        public List<float> weights;
    }

    /// <summary>
    /// One exData entry holds a field name, a type name written as a string, and the value as text.
    /// </summary>
    static EasyPrefabsStringData Ex(string name, string type, string value)
    {
        return new EasyPrefabsStringData { Name = name, type = type, value = value };
    }

    [Fact]
    public void LoadAssetBuildsTheNodeTreeAndAppliesExData()
    {
        var prefab = new GameObject("ProbePrefab").AddComponent<Probe>().gameObject;
        var node = Build.Add<EasyPrefabNode>("Level");
        // Root at depth 0 carries one entry of each scalar type plus an int list whose text mixes
        // spacing after commas ("1, 2,3").
        node.nodeList.Add(new EasyPrefabNodeData { name = "Root", position = new Vector3(1, 0, 0), angle = Vector3.zero, scale = Vector3.one, depth = 0, prefab = prefab,
            exData = new List<EasyPrefabsStringData> { Ex("flag", "System.Boolean", "True"), Ex("speed", "System.Single", "2.5"), Ex("count", "System.Int32", "7"),
                Ex("label", "System.String", "belt"), Ex("steps", "List.System.Int32", "1, 2,3") } });
        // Child at depth 1 is expected to end up under Root; its count text cannot be parsed, so
        // the field should stay 0 and an error line should be logged.
        node.nodeList.Add(new EasyPrefabNodeData { name = "Child", position = new Vector3(0, 0, 2), angle = new Vector3(0, 90, 0), scale = Vector3.one * 2, depth = 1, prefab = prefab,
            exData = new List<EasyPrefabsStringData> { Ex("count", "System.Int32", "not a number") } });

        node.LoadAsset();

        var root = node.transform.Find("Root").GetComponent<Probe>();
        Assert.True(root.flag);
        Assert.Equal(2.5f, root.speed);
        Assert.Equal(7, root.count);
        Assert.Equal("belt", root.label);
        Assert.Equal(new[] { 1, 2, 3 }, root.steps);
        var child = root.transform.Find("Child");
        // The world position (1, 0, 2) is Root's (1, 0, 0) plus Child's own (0, 0, 2), which shows
        // that Child sits under an unrotated, unscaled Root.
        Assert.True(Vector3.Distance(child.position, new Vector3(1, 0, 2)) < 0.001f);
        Assert.Equal(90f, child.localEulerAngles.y, 3);
        Assert.Equal(2f, child.localScale.x, 3);
        Assert.Equal(0, child.GetComponent<Probe>().count);
        Assert.Contains(Engine.LogLines, l => l.Contains("Set Value Error"));

        // on a device that writes decimals with a comma: the same data reads the same, and a float list round-trips
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // RegisterListValue adds a weights entry to dataList, which SetExData then reads back
            // together with Root's original entries.
            root.RegisterListValue(new List<float> { 0.5f, 2 }, "weights");
            root.SetExData(root.dataList.Concat(node.nodeList[0].exData).ToList());
        }
        finally
        {
            // The culture is restored in finally, so a failing call cannot leave it changed for
            // later tests.
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(2.5f, root.speed);
        Assert.Equal(new[] { 0.5f, 2f }, root.weights);
    }
}
