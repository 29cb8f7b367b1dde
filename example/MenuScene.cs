// The host's part: the `menu` scene as Unity's loader would build it: the kept managers and the main menu canvas.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

static class MenuScene
{
    public static void Build()
    {
        // The kept managers are built once; copies that Unity's scene would bring destroy themselves anyway.
        if (!GameManager.Instance) Managers();

        GameObject canvas = Util.Obj("Canvas");
        GameObject menu = Util.Obj("Menu", canvas.transform);
        GameObject setting = Util.Obj("Setting", canvas.transform);
        var main = Util.Add<MainMenuController>(canvas, ("menuPrefab", menu), ("settingPrefab", setting));
        Button(menu, "NewGame", main.CreateSave, true);
        Button(menu, "Continue", main.LoadSave, true);
        Button(menu, "Settings", main.GoToSetting, true);
        Button(menu, "Quit", main.ExitGame, true);
        Button(menu, "QuitNoSave", main.ExitGameNoSave, true);

        // The settings panel: three tabs (picture, sound, controls), all shown until a tab is picked.
        GameObject obraz = Util.Obj("ObrazPanel", setting.transform), zvuk = Util.Obj("ZvukPanel", setting.transform);
        var volume = Util.Add<Slider>(Util.Obj("Volume", zvuk.transform));
        volume.minValue = -80;
        volume.maxValue = 20;
        var settings = Util.Add<SettingController>(setting, ("mainText", Util.Add<TextMeshProUGUI>(Util.Obj("Resolution", obraz.transform))),
            ("resolutionString", new List<string>()), ("obraz", obraz), ("zvuk", zvuk), ("ovladani", Util.Obj("OvladaniPanel", setting.transform)),
            ("all", new List<GameObject>()), ("distanceSlider", volume));
        settings.audioMixer = new AudioMixer();
        volume.onValueChanged.AddListener(settings.SetVolume);
        Util.Add<Toggle>(Util.Obj("FullScreen", obraz.transform), ("m_IsOn", Screen.fullScreen)).onValueChanged.AddListener(settings.SetFullscren);
        Button(obraz, "PreviousResolution", settings.PreviousResolution, false);
        Button(obraz, "NextResolution", settings.NextResolution, false);
        Button(setting, "Obraz", settings.Obraz, false);
        Button(setting, "Zvuk", settings.Zvuk, false);
        Button(setting, "Ovladani", settings.Ovladani, false);
        Button(setting, "Back", main.BackToMenu, true);
        setting.SetActive(false);

        GameObject version = Util.Obj("Version", canvas.transform);
        Util.Add<TextMeshProUGUI>(version);
        GameObject warning = Util.Obj("BadVersion", version.transform);
        Util.Add<InfoGameScript>(version, ("badVersion", Util.Add<TextMeshProUGUI>(warning)));
        warning.SetActive(false);
    }

    // A button with hover/click sounds; a menu button also has its plain and highlighted text.
    static void Button(GameObject parent, string name, Action onClick, bool menuButton)
    {
        GameObject go = Util.Obj(name, parent.transform);
        Util.Add<Button>(go).onClick.AddListener(onClick);
        Util.Add<ButtonController>(go);
        if (menuButton)
            Util.Add<MenuBTN>(go, ("text", Util.Obj("Text", go.transform)), ("textLight", Util.Obj("TextLight", go.transform)), ("btns", new List<MenuBTN>()));
    }

    static void Managers()
    {
        GameObject manager = Util.Obj("GameManager");
        Util.Add<GameManager>(manager);
        Util.Add<Timer>(manager); // on the kept object, so the run time goes on counting through the levels
        var group = new AudioMixerGroup();
        Util.Add<SaveManager>(Util.Obj("SaveManager"), ("data", new Data()), ("spikesAll", new List<SpikeUp>()), ("master", group));
        var clips = new List<SoundAudioClip>();
        foreach (Sounds.Sound s in Enum.GetValues<Sounds.Sound>()) clips.Add(new SoundAudioClip { sound = s, audioClip = Assets.Clip(s.ToString()) });
        Util.Add<SoundManager>(Util.Obj("SoundManager"), ("SoundAudioClips", clips.ToArray()), ("mixer", group));
        Util.Add<LevelManager>(Util.Obj("LevelManager"));
        Util.Add<LevelSystem>(Util.Obj("LevelSystem"), ("XPToNextLevel", 100));
        GameObject fps = Util.Obj("FPSCounter");
        Util.Add<FPSCounter>(fps, ("fpsCounterText", Util.Add<TextMeshProUGUI>(Util.Obj("FPS", fps.transform))));
    }
}
