/*
 * Gives every test a fresh engine. The constructor points PlayerPrefs at a new temporary file
 * through the PLAYERPREFS variable, resets the host and puts back static fields the game keeps
 * across scene loads; Dispose resets again and deletes that file. Reflection helpers reach private
 * and static members by name. Other helpers wrap the host: they load scenes, click captions, step
 * frames and wait for conditions. Because this state is static, the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine with PlayerPrefs in its own file and the game's static state cleared.</summary>
public abstract class Fixture : IDisposable
{
    /// <summary>
    /// One server is shared by all tests; its Url prefixes the promo, rate and icon addresses that
    /// the tests expect.
    /// </summary>
    protected static readonly StandInServer Server = new StandInServer();
    /// <summary>
    /// Lets the reflection helpers see private, public, static and instance members alike.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    protected Fixture()
    {
        // A unique file per test keeps PlayerPrefs counters and saves from leaking between tests.
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
        Host.Reset();
        // These statics survive scene loads and host resets, so each is set back here. Any new
        // static state a test depends on needs its reset added to this list.
        INTRASERVICE.DelegateAdvertise = null;
        INTRASERVICE.DelegatePurchase = null;
        INTRASERVICE.Everyplay_OnUploaded = null;
        ServiceAjax.app_info.Clear();
        SetStatic(typeof(INTRASERVICE), "video_button_debaunce", 0f);
        ((System.Collections.IDictionary)Field(typeof(INTRASERVICE), "InAPP_ITEMInfo")).Clear();
        SetStatic(typeof(ServiceGameCenter), "connected", false);
        SetStatic(typeof(ServiceInApp), "processing", false);
        SetStatic(typeof(ServiceInApp), "_isInited", false);
        foreach (string flag in new[] { "EveryplayDenied", "isReady" }) SetStatic(typeof(ServiceEveryplay), flag, false);
        foreach (string count in new[] { "new_play", "CounterTry", "CounterOk" }) SetStatic(typeof(ServiceEveryplay), count, 0);
        SetStatic(typeof(WebService), "requestCount", 0);
        // Scenes are registered with the server address after every reset; G16 repeats this after
        // its own Host.Reset.
        Scenes.Register(Server.Url);
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS"));
    }

    protected static object Field(object target, string name)
    {
        // A Type argument means a static lookup: the field is read with a null instance, and the
        // search still climbs the base types.
        Type type = target as Type ?? target.GetType();
        for (; type != null; type = type.BaseType)
        {
            FieldInfo f = type.GetField(name, Any);
            if (f != null) return f.GetValue(target is Type ? null : target);
        }
        // Thrown only when no type in the chain declares the name.
        throw new MissingFieldException(name);
    }

    protected static void SetField(object target, string name, object value)
    {
        // Handles instance fields only: the search starts at the object's own type and walks up to
        // its bases.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo f = type.GetField(name, Any);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(name);
    }

    /// <summary>
    /// Looks on the given type alone. An unknown name makes GetField return null, so the SetValue
    /// call throws.
    /// </summary>
    protected static void SetStatic(Type type, string name, object value) { type.GetField(name, Any).SetValue(null, value); }

    protected static object Call(object target, string name, params object[] args)
    {
        // Picks the first method whose name and parameter count match; overloads with the same
        // count are not told apart by type.
        return target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static GameObject Named(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }
    /// <summary>
    /// Reads the integer saved under the enum member's name; a key never set reads 0.
    /// </summary>
    protected static int Counter(CTE.PPref ppref) { return PlayerPrefs.GetInt(ppref.ToString()); }

    protected static void Until(Func<bool> done, int frames = 2000)
    {
        // Checks before each frame and stops early once the condition holds. After the budget it
        // asserts, so Until(cond, 10) fails if cond is still false after ten frames.
        for (int i = 0; i < frames && !done(); i++) Host.Frames(1);
        Assert.True(done(), "not reached in " + frames + " frames");
    }

    /// <summary>The DEMO screen with its services started.</summary>
    protected static void Demo() { Host.LoadFirst("DEMO"); Host.Frames(5); }

    /// <summary>
    /// nth is one-based: 2 picks the second control carrying that caption.
    /// </summary>
    protected static Color GuiColor(string caption, int nth = 1) { return Host.Controls.Where(c => c.Caption == caption).ElementAt(nth - 1).Color; }

    protected static string Status { get { return Host.Controls.Last(c => c.Kind == "TextArea").Caption; } }

    /// <summary>
    /// Two frames by default let a click's effects settle; G1 passes 1 to see the splash before it
    /// ends.
    /// </summary>
    protected static void Gui(string caption, int nth = 1, int frames = 2) { Host.ClickGUI(caption, nth); Host.Frames(frames); }

    /// <summary>From DEMO's GAME button to the intro of "Main".</summary>
    protected static void MainScene() { Demo(); Gui("GAME"); Until(() => Scene == UIScenes.Intro); }

    /// <summary>A run started with the intro's play button.</summary>
    protected static void Play() { MainScene(); Assert.True(Host.Click("Play")); Host.Frames(1); }

    protected static UIScenes Scene { get { return Service<UIScene>.Instance.Scene; } }
    protected static GameStates State { get { return Service<GameManager>.Instance.currentState; } }
    protected static Player Bat { get { return Service<Player>.Instance; } }
    /// <summary>
    /// currentState is read through reflection with the Field helper.
    /// </summary>
    protected static PlayerStates BatState { get { return (PlayerStates)Field(Bat, "currentState"); } }
    protected static int Coins { get { return Service<CoinsManager>.Instance.coinsAmount; } }
    protected static string Text(string name) { return Named(name).GetComponent<Text>().text; }
    protected static AudioSource Sound(string name) { return (AudioSource)Field(Service<SoundManager>.Instance, name); }

    /// <summary>Puts the bat back in the middle, where the next obstacle stands.</summary>
    protected static void Crash()
    {
        // Keeps x and zeroes y and z, then steps frames until the game leaves Gameplay.
        Bat.transform.localPosition = new Vector3(Bat.transform.localPosition.x, 0, 0);
        Until(() => State != GameStates.Gameplay);
    }
}
