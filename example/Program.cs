/*
 * Runs the game's opening without a Unity player. Program sets the build list and hooks
 * sceneLoaded, so Scenes.Build creates each scene's objects as the scene loads. It then steps the
 * engine's clock one frame at a time and taps buttons on the managers it finds. Scenes holds one
 * builder per opening scene, each wiring its manager's fields to fresh objects made through the
 * shared Make helper. Program reads only the active scene's name and the TransBg image to decide
 * when to stop, returning 0 on success, 1 after 60 s of engine time and 2 for an unknown patient.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part for the game's opening. It creates the objects that the
/// scenes Splash, Mainmenu and SelectionScreen hold (the scenes themselves are not in the repo),
/// runs the engine's clock, taps Play on the main menu and then the patient named on the command
/// line, and ends when CheckupScreen loads or a locked patient's mini-game popup opens.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument the run picks Diana; the name must be one of the four accepted below,
        // since it is later looked up as a method name.
        string patient = args.Length > 0 ? args[0] : "Diana";
        if (Array.IndexOf(new[] { "Diana", "Smith", "James", "Julie" }, patient) < 0)
        {
            Console.WriteLine("No patient " + patient + ": Diana, Smith, James or Julie.");
            return 2;
        }
        // Time of the latest scene load, set by the handler below so the loop can wait a second
        // into each new scene.
        float loadedAt = 0;
        // Only Splash and Mainmenu get build indices, so LoadScene(0) starts at Splash and any
        // later scene is loaded by name.
        Engine.BuildScenes = new[] { "Splash", "Mainmenu" };
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            loadedAt = Time.time;
            Console.WriteLine($"[{Time.time:0.00} s] scene {scene.name} loaded");
            Scenes.Build(scene.name);
        };
        SceneManager.LoadScene(0);
        bool tapped = false;
        // Each pass runs one 0.02 s frame, so the 60 s limit comes to about 3000 passes.
        while (Time.time < 60)
        {
            Engine.Run(Engine.FrameTime);
            string scene = SceneManager.GetActiveScene().name;
            // Nothing is tapped in the first second after a load, which gives Start methods and
            // fades time to run.
            if (Time.time < loadedAt + 1) continue;
            if (scene == "Mainmenu" && !tapped)
            {
                Console.WriteLine($"[{Time.time:0.00} s] tap Play");
                UnityEngine.Object.FindObjectOfType<MainmenuManager>().PlayButtonClick();
                tapped = true;
            }
            else if (scene == "SelectionScreen" && tapped)
            {
                Console.WriteLine($"[{Time.time:0.00} s] tap {patient}");
                // Calls the public SelectionManager method named after the patient; resetting
                // tapped lets later passes reach the popup check below instead of tapping again.
                typeof(SelectionManager).GetMethod(patient).Invoke(UnityEngine.Object.FindObjectOfType<SelectionManager>(), null);
                tapped = false;
            }
            else if (scene == "CheckupScreen")
            {
                return 0;
            }
            else if (scene == "SelectionScreen" && GameObject.Find("TransBg").GetComponent<Image>().enabled)
            {
                // Runs half a second more before reporting, so the popup's tweens have time to
                // move.
                Engine.Run(0.5f);
                Console.WriteLine($"[{Time.time:0.00} s] {patient} is locked: the mini-game popup is open");
                return 0;
            }
        }
        Console.WriteLine("Neither CheckupScreen nor a popup after 60 s.");
        return 1;
    }
}

/// <summary>
/// The objects that the opening scenes hold, with the names, components and wiring that their
/// scripts look for.
/// </summary>
public static class Scenes
{
    public static void Build(string scene)
    {
        if (scene == "Splash") Splash();
        else if (scene == "Mainmenu") Mainmenu();
        else if (scene == "SelectionScreen") SelectionScreen();
    }

    /// <summary>
    /// A null parent leaves the object at the root, where the next scene load destroys it unless it
    /// was kept.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes an object with that name and returns the component added to it; callers reach the
    /// object through its gameObject.
    /// </summary>
    public static T With<T>(string name, GameObject parent = null) where T : Component, new() =>
        Make(name, parent).AddComponent<T>();

    public static void Splash()
    {
        With<SplashManager>("SplashManager");
        Sound();
        With<AdsController>("AdsController");
    }

    // The persistent sound object, with an AudioSource in each of its fields.
    public static SoundController Sound()
    {
        var sound = With<SoundController>("SoundController");
        // Each public field of SoundController gets an AudioSource on a child named after that
        // field; a public field of another type would make SetValue throw.
        foreach (FieldInfo field in typeof(SoundController).GetFields())
            field.SetValue(sound, Make(field.Name, sound.gameObject).AddComponent<AudioSource>());
        return sound;
    }

    public static Image FadeImage()
    {
        var image = With<Image>("Fade");
        image.gameObject.AddComponent<Fade>();
        return image;
    }

    static GameObject LoadingPanel()
    {
        // The panel starts inactive, and its Loading component is added while the object is off.
        var loading = Make("Loading", active: false);
        loading.AddComponent<Loading>();
        return loading;
    }

    public static MainmenuManager Mainmenu()
    {
        FadeImage();
        var menu = With<MainmenuManager>("MainmenuManager");
        menu.playBtn = Make("PlayButton");
        menu.loadingGO = LoadingPanel();
        var settings = With<SettingButtonsScript>("SettingButtons");
        settings.settingBtn = With<Button>("SettingButton").gameObject;
        settings.homeBtn = Make("HomeButton");
        settings.musicBtn = With<Image>("MusicButton").gameObject;
        settings.musicOnLocation = "Mainmenu/music_on";
        settings.musicOffLocation = "Mainmenu/music_off";
        return menu;
    }

    public static SelectionManager SelectionScreen()
    {
        FadeImage();
        var selection = With<SelectionManager>("SelectionManager");
        selection.selectLogo = Make("SelectLogo");
        selection.miniGame1 = Make("MiniGame1Popup");
        selection.miniGame2 = Make("MiniGame2Popup");
        selection.miniGame3 = Make("MiniGame3Popup");
        // Each popup starts at zero scale, so it is invisible until something scales it up.
        foreach (GameObject popup in new[] { selection.miniGame1, selection.miniGame2, selection.miniGame3 })
            popup.transform.localScale = Vector3.zero;
        selection.loadingGO = LoadingPanel();
        selection.jamesMini = With<Image>("JamesMini").gameObject;
        selection.smithMini = With<Image>("SmithMini").gameObject;
        selection.playerParent = Make("Patients");
        // TransBg starts disabled; on SelectionScreen, Program takes it becoming enabled as the
        // sign that a mini-game popup opened.
        With<Image>("TransBg").enabled = false;
        return selection;
    }
}
