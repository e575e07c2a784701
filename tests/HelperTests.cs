/*
 * Exercises the helper layer with xUnit facts that build Unity objects, step the host a set number
 * of frames and then read the resulting state. The facts cover web posts and their retries,
 * frame-counted tick jobs and screen-size events, the memory-freeing pass, serializers and prefs
 * storage, and the colour, time, enum and audio-sample extensions. They also cover mesh combining,
 * hierarchy helpers, easing, smoothing, seeded random streams, data-bound views and the switch
 * pan. Host, Server and Field are reached without being declared here, so the frame counts
 * asserted below depend on the timings the services use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : Fixture
{
    [Fact]
    public void U1_PostHandsTheAnswerToItsParser()
    {
        // Four posts whose parsers throw FormatException are queued first, so the later assertion
        // shows that a throwing parser does not stop a following post from reaching its own
        // parser.
        for (int i = 0; i < 4; i++) Service<WebService>.Instance.Post(Server.Url + "init", (www, form) => { throw new FormatException(); });
        Host.Frames(2);
        string answer = null;
        // This call passes a WWWForm as the third argument, while the other posts rely on the
        // shorter overload.
        Service<WebService>.Instance.Post(Server.Url + "init", (www, form) => answer = www.text, new WWWForm());
        Host.Frames(2);
        // The init answer is expected to carry a PromoLink that points at the server's promo path.
        Assert.Contains("PromoLink=" + Server.Url + "promo", answer);
    }

    [Fact]
    public void U1_PostTriesThreeTimesThreeSecondsApartThenGivesNull()
    {
        // The server is disposed right away, so its Url reaches nothing that answers and every
        // attempt fails.
        var dead = new StandInServer();
        dead.Dispose();
        int calls = 0;
        // last starts as a real WWW, so the Null assertion can only pass if the parser is finally
        // handed null.
        WWW last = new WWW(Server.Url);
        Service<WebService>.Instance.Post(dead.Url + "init", (www, form) => { calls++; last = www; });
        // Ajax_Init is pointed at the same dead URL, so readiness can be checked once the retries
        // run out.
        KEY.ajaxURL = dead.Url;
        INTRASERVICE.Ajax_Init();
        // After 300 frames the parser has still not run, because retries are pending. After 260
        // more frames it has run exactly once.
        Host.Frames(300);
        Assert.Equal(0, calls);
        Host.Frames(260);
        Assert.Equal(1, calls);
        Assert.Null(last);
        Assert.False(INTRASERVICE.Ajax_IsReady());
    }

    [Fact]
    public void U2_TickJobsAndScreenSize()
    {
        int ticks = 0, changes = 0;
        // With Ticks = 3 the action runs every third frame: 60 frames / 3 = 20 runs.
        TickService.Add(new TickJob { Ticks = 3, Action = () => ticks++ });
        // The first 60 frames raise OnChanged once, and the next 60 frames, with the size
        // unchanged, raise nothing.
        Service<TickScreenSize>.Instance.OnChanged += () => changes++;
        Host.Frames(60);
        Assert.Equal(20, ticks);
        Assert.Equal(1, changes);
        Host.Frames(60);
        Assert.Equal(1, changes);
        // The width is 800 for the next 60 frames and goes back to 1280 only after them. The
        // single extra change shows the service sampled 800, while the restore has not been
        // sampled yet.
        Screen.width = 800;
        Host.Frames(60);
        Screen.width = 1280;
        Assert.Equal(2, changes);
    }

    [Fact]
    public void U3_FreeMemoryRunsOnePassAtATime()
    {
        MemoryService memory = Service<MemoryService>.Instance;
        // The second call comes while the first pass is running. The flag stays true through 170
        // frames and is false by 185, which matches one pass at a time.
        memory.FreeMemory();
        memory.FreeMemory();
        Assert.True((bool)Field(memory, "isFreeingMemory"));
        Host.Frames(170);
        Assert.True((bool)Field(memory, "isFreeingMemory"));
        Host.Frames(15);
        Assert.False((bool)Field(memory, "isFreeingMemory"));
    }

    [Fact]
    public void U4_SerializersRoundTripAndAnswerNullOnBadInput()
    {
        // OnChanged is set so that the round trip can show delegates are not carried through
        // encoding: back.OnChanged comes back null.
        var data = new PurchaseData { Id = "x", Name = "Coins", Coins = 5, OnChanged = d => { } };
        PurchaseData back = SerializationHelper.Decode<PurchaseData>(SerializationHelper.Encode(data));
        Assert.Equal("Coins", back.Name);
        Assert.Null(back.OnChanged);
        // Bad input makes Decode return null instead of throwing, and an object Encode cannot
        // handle makes it return null as well.
        Assert.Null(SerializationHelper.Decode<PurchaseData>("not base64!"));
        Assert.Null(SerializationHelper.Encode(new GameObject()));
        // Prefs round-trip a list under a key, and a key that was never saved loads as null.
        UnityHelper.SavePrefs("u4", new List<int> { 1, 2 });
        Assert.Equal(new List<int> { 1, 2 }, UnityHelper.LoadPrefs<List<int>>("u4"));
        Assert.Null(UnityHelper.LoadPrefs<List<int>>("missing"));
        Assert.Equal(new List<string> { "a", "b" }, new List<string> { "a", "b" }.ToBinaryString().FromBinaryString<string>());
        string file = Path.GetTempFileName();
        // Write and Read round-trip an object through a file path. Append then adds text to the
        // end with no separator: "a" + "b" gives "ab".
        FileHelper.Write(file, data);
        Assert.Equal(5, FileHelper.Read<PurchaseData>(file).Coins);
        File.WriteAllText(file, "a");
        FileHelper.Append(file, "b");
        Assert.Equal("ab", File.ReadAllText(file));
        File.Delete(file);
    }

    /// <summary>
    /// The values are powers of two, so members combine with | and each keeps its own bit.
    /// </summary>
    [Flags]
    enum Bits { A = 1, B = 2, C = 4 }

    [Fact]
    public void U5_ValueExtensions()
    {
        // Six hex digits read as RGB with alpha 1.
        Assert.Equal(new Color(1, 0, 0, 1), "FF0000".ToColor());
        // Eight digits put alpha first: 80 gives about 0.5 and 0000FF gives blue. The colours are
        // compared as strings because 128/255 is not exactly 0.5.
        Assert.Equal(new Color(0, 0, 1, 0.5f).ToString(), "800000FF".ToColor().ToString());
        Assert.Equal(0.25f, Color.red.ToAlpha(0.25f).a);
        Assert.Equal(new Vector4(1, 0, 0, 1), Color.red.ToVector4());
        var now = new DateTime(2020, 1, 2, 3, 4, 5);
        // ToUnix and ToDateTime invert each other at whole seconds.
        Assert.Equal(now, now.ToUnix().ToDateTime());
        var list = Enumerable.Range(0, 20).ToList();
        // Shuffle only reorders: once sorted, the list again equals 0..19.
        list.Shuffle();
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        // FromUnit maps 0..1 onto 10..20: 10 + 0.5 × 10 = 15. ToUnit reverses it: (15 − 10) / 10 =
        // 0.5.
        Assert.Equal(15f, 0.5f.FromUnit(10, 20));
        Assert.Equal(0.5f, 15f.ToUnit(10, 20));
        // TextLimiter keeps the first 3 characters and appends the suffix. A string no longer than
        // the limit comes back unchanged.
        Assert.Equal("abc...", "abcdef".TextLimiter(3, "..."));
        Assert.Equal("ab", "ab".TextLimiter(3, "..."));
        // Has is true when the bit is set. Is is false because A|C is not the value A|B.
        Assert.True((Bits.A | Bits.C).Has(Bits.C));
        Assert.False((Bits.A | Bits.C).Is(Bits.A | Bits.B));
        // ToBinary pads to eight digits: A|C = 1 + 4 = 5 = 00000101.
        Assert.Equal("00000101", (Bits.A | Bits.C).ToBinary());
        Bits bits = Bits.A;
        // Add and Remove change the variable itself: A plus C minus A leaves C.
        bits.Add(Bits.C);
        bits.Remove(Bits.A);
        Assert.Equal(Bits.C, bits);
        ((short)0x1234).To16Bits(out byte low, out byte high);
        Assert.Equal(new byte[] { 0x34, 0x12 }, new[] { low, high });
        var shorts = new short[2];
        // Samples are scaled by short.MaxValue, so 1 becomes 32767 and −1 becomes −32767, not
        // short.MinValue. ToFloatArray divides back to ±1.
        new[] { 1f, -1f }.ToShortArray(shorts);
        Assert.Equal(new short[] { short.MaxValue, -short.MaxValue }, shorts);
        var floats = new float[2];
        shorts.ToFloatArray(floats);
        Assert.Equal(new[] { 1f, -1f }, floats);
        var bytes = new byte[4];
        // Each sample becomes two little-endian bytes: 1 → 32767 = 0x7FFF → FF 7F, and 0 → 00 00.
        new[] { 1f, 0f }.To16BitsArray(bytes);
        Assert.Equal(new byte[] { 0xFF, 0x7F, 0, 0 }, bytes);
    }

    /// <summary>
    /// Adds one child per count under parent, each holding a MeshFilter whose shared mesh reports
    /// that vertex count.
    /// </summary>
    static void Meshes(GameObject parent, params int[] vertexCounts)
    {
        foreach (int count in vertexCounts)
        {
            var mesh = new GameObject("mesh", typeof(MeshFilter), typeof(MeshRenderer));
            mesh.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertexCount = count };
            mesh.transform.SetParent(parent.transform);
        }
    }

    [Fact]
    public void U5_To16BitsArrayWantsTwoBytesASample()
    {
        // Four samples need eight bytes, so a four-byte buffer makes To16BitsArray log an error.
        LogType? logged = null;
        Application.RegisterLogCallback((message, trace, type) => logged = type);
        new float[4].To16BitsArray(new byte[4]);
        Assert.Equal(LogType.Error, logged);
        var odd = new byte[5];
        // A larger buffer is accepted: one sample fills two bytes and the other three stay zero.
        new[] { 1f }.To16BitsArray(odd);
        Assert.Equal(new byte[] { 0xFF, 0x7F, 0, 0, 0 }, odd);
    }

    [Fact]
    public void U5_UnixTimeKeepsDaylightSaving()
    {
        // TZ is saved and restored in finally, and the cache is cleared each time so that
        // TimeZoneInfo.Local rereads the zone.
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        try
        {
            // A local summer time must convert with the daylight-saving offset in force on that
            // day, in both directions.
            var summerNoon = new DateTime(2020, 7, 1, 14, 0, 0, DateTimeKind.Local);
            Assert.Equal(1593604800d, summerNoon.ToUnix());
            Assert.Equal(summerNoon, 1593604800d.ToDateTime());
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void U5_CombineMeshesKeepsEachBatchUnderTheVertexLimit()
    {
        // With 100 and 70000 vertices only one batch is made, and child 0 holds just the
        // 100-vertex mesh, so the large mesh is not merged into it.
        var root = new GameObject("root", typeof(Switcher));
        Meshes(root, 100, 70000);
        Assert.Equal(1, root.GetComponent<Switcher>().CombineMeshes());
        Assert.Equal(100, root.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertexCount);
        var large = new GameObject("large", typeof(Switcher));
        // 40000 + 40000 does not fit one batch, so each mesh gets its own batch and the first
        // holds 40000.
        Meshes(large, 40000, 40000);
        Assert.Equal(2, large.GetComponent<Switcher>().CombineMeshes());
        Assert.Equal(40000, large.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertexCount);
    }

    [Fact]
    public void U5_ObjectExtensions()
    {
        var root = new GameObject("root", typeof(CanvasScaler), typeof(Switcher));
        GameObject child = new GameObject("child");
        child.transform.SetParent(root.transform);
        child.AddComponent<CanvasScaler>();
        GameObject leaf = new GameObject("leaf", typeof(Switcher));
        leaf.transform.SetParent(child.transform);
        // The search returns the outermost CanvasScaler, on root, and not the nearer one on child.
        Assert.Same(root.GetComponent<CanvasScaler>(), leaf.GetComponent<Switcher>().GetTopComponentInParent<CanvasScaler>());
        Meshes(leaf, 100, 200);
        // 100 + 200 vertices fit one batch, which is placed at child 0 with 300 vertices. The
        // source renderers are then disabled.
        Assert.Equal(1, leaf.GetComponent<Switcher>().CombineMeshes());
        Assert.Equal(300, leaf.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.False(leaf.transform.GetChild(1).GetComponent<MeshRenderer>().enabled);
        // InstantiateInside copies leaf under root with the name "1_leaf". The copy's three
        // children are the two source meshes and the combined one.
        Switcher made = root.InstantiateInside<Switcher>(leaf);
        Assert.Equal("1_leaf", made.name);
        Assert.Same(root.transform, made.transform.parent);
        Assert.Equal(3, made.transform.childCount);
        // Clear(1) keeps the first child and removes the rest. The count is read after one frame
        // has passed.
        leaf.transform.Clear(1);
        Host.Frames(1);
        Assert.Equal(1, leaf.transform.childCount);
        var camera = new GameObject("camera", typeof(Camera)).GetComponent<Camera>();
        // Bit 5 in cullingMask matches layer 5, and layer 4 finds no camera.
        camera.cullingMask = 1 << 5;
        root.layer = 5;
        Assert.Same(camera, root.FindCameraByLayer());
        root.layer = 4;
        Assert.Null(root.FindCameraByLayer());
    }

    [Fact]
    public void U6_EasingSmoothingAndSeeds()
    {
        // Every easing type keeps its endpoints: 0 → 0 and 1 → 1, and the ranged overload gives 10
        // and 20.
        foreach (EasingType ease in Enum.GetValues(typeof(EasingType)))
        {
            Assert.Equal(0f, EasingHelper.Ease(ease, 0f), 2);
            Assert.Equal(1f, EasingHelper.Ease(ease, 1f), 2);
            Assert.Equal(10f, EasingHelper.Ease(ease, 10f, 20f, 0f), 1);
            Assert.Equal(20f, EasingHelper.Ease(ease, 10f, 20f, 1f), 1);
        }
        // InQuad squares its input: 0.5² = 0.25.
        Assert.Equal(0.25f, EasingHelper.Ease(EasingType.InQuad, 0.5f));
        var smooth = new Smooth();
        var smooth2 = new Smooth2();
        var smooth3 = new Smooth3();
        var smooth4 = new Smooth4();
        float f = 0;
        Vector2 v2 = Vector2.zero;
        Vector3 v3 = Vector3.zero;
        Vector4 v4 = Vector4.zero;
        // 200 steps with factor 0.1 bring every smoother to 10 within one decimal place, and the
        // vector smoothers are checked on one component each.
        for (int i = 0; i < 200; i++)
        {
            f = smooth.Calc(10, f, 0.1f);
            v2 = smooth2.Calc(new Vector2(10, 10), v2, 0.1f);
            v3 = smooth3.Calc(new Vector3(10, 10, 10), v3, 0.1f);
            v4 = smooth4.Calc(new Vector4(10, 10, 10, 10), v4, 0.1f);
        }
        Assert.Equal(10f, f, 1);
        Assert.Equal(10f, v2.y, 1);
        Assert.Equal(10f, v3.z, 1);
        Assert.Equal(10f, v4.w, 1);
        // Reseeding X with the same value repeats the same five draws.
        RandomHelper.X.Seed(7);
        int[] first = Enumerable.Range(0, 5).Select(i => RandomHelper.X.Range(0, 100)).ToArray();
        RandomHelper.X.Seed(7);
        Assert.Equal(first, Enumerable.Range(0, 5).Select(i => RandomHelper.X.Range(0, 100)));
        // The float Range of Y stays within its bounds.
        Assert.InRange(RandomHelper.Y.Range(2f, 3f), 2f, 3f);
    }

    [Fact]
    public void U7_ViewsHearOnlyTheirBoundData()
    {
        // Name and Icon are wired by hand to the view's own Text and Image before any data is
        // bound.
        var view = new GameObject("view", typeof(Text), typeof(Image), typeof(Button), typeof(Switch), typeof(PurchaseView)).GetComponent<PurchaseView>();
        view.Name = view.GetComponent<Text>();
        view.Icon = view.GetComponent<Image>();
        var first = new PurchaseData { Name = "First", IconResource = "a" };
        var second = new PurchaseData { Name = "Second" };
        int removed = 0;
        first.OnRemoved += d => removed++;
        view.Data = first;
        Assert.Equal("First", view.Name.text);
        // IconResource "a" is loaded from the "Icons/a" path.
        Assert.Equal("Icons/a", view.Icon.sprite.name);
        // Rebinding raises OnRemoved on the old data once, and after that the old data's Changed
        // no longer reaches the view.
        view.Data = second;
        Assert.Equal(1, removed);
        first.Name = "Changed";
        first.Changed();
        Assert.Equal("Second", view.Name.text);
        second.Name = "Renamed";
        second.Changed();
        Assert.Equal("Renamed", view.Name.text);
        // ToString lists the fields in this order, with an empty Currency and zero Price and
        // Coins.
        Assert.Contains("Name: Renamed, Currency: , Price: 0, Coins: 0", second.ToString());
    }

    [Fact]
    public void U8_SwitchPanCentresTheSelectedItem()
    {
        // The canvas uses a 1280×1440 reference resolution, and the pan is anchored at the centre.
        GameObject canvas = new GameObject("canvas", typeof(RectTransform), typeof(CanvasScaler));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 1440);
        GameObject list = new GameObject("list", typeof(RectTransform));
        list.transform.SetParent(canvas.transform);
        list.AddComponent<Switcher>();
        UISwitchPan pan = list.AddComponent<UISwitchPan>();
        pan.Anchor = PanAnchor.Center;
        GameObject item = new GameObject("item", typeof(RectTransform), typeof(Switch));
        item.transform.SetParent(list.transform);
        ((RectTransform)item.transform).anchoredPosition = new Vector2(300, 0);
        item.GetComponent<Switch>().Select();
        Host.Frames(120);
        // After 120 frames the content x must be within half a unit of 2560/2 − 300 = 980, and no
        // exception may be thrown on the way.
        Assert.InRange(pan.Content.anchoredPosition.x, 2560 / 2f - 300 - 0.5f, 2560 / 2f - 300 + 0.5f);
        Assert.Empty(Host.Exceptions);
    }
}
