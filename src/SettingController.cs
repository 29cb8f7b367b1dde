/*
 * Backs a settings menu. Awake restores the volume from PlayerPrefs, and SetVolume writes it back
 * on every change. Start builds text entries for the screen's supported resolutions and selects
 * the one matching the current resolution. NextResolution and PreviousResolution step through that
 * list with wrap-around and apply the choice. Obraz, Zvuk and Ovladani each hide every panel in
 * all and then show one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI mainText;
    [SerializeField] private int index;
    [SerializeField] private List<string> resolutionString;
    [SerializeField] private GameObject obraz, zvuk, ovladani;
    [SerializeField] private List<GameObject> all;
    [SerializeField] private Slider distanceSlider;
    Resolution[] resolutions;
    public AudioMixer audioMixer;
    private void Awake()
    {
        // PlayerPrefs.GetFloat returns 0 when nothing is stored, so the first launch sets the
        // mixer's volume parameter to 0. The slider is given the same value.
        SetVolume(PlayerPrefs.GetFloat("volume"));
        distanceSlider.value = PlayerPrefs.GetFloat("volume");
    }
    void Start()
    {
        resolutions = Screen.resolutions;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Entries are appended after whatever the inspector list already holds, so index
            // matches resolutions only if that list starts empty.
            resolutionString.Add(resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString());
            // If several modes share the current width and height (for example, different refresh
            // rates), the last one wins. If none match, index keeps its inspector value.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                index = i;
            }
        }
        mainText.text = resolutionString[index];
        // The three panels are added at runtime, after any panels set in the inspector.
        all.Add(obraz);
        all.Add(zvuk);
        all.Add(ovladani);
    }
    public void Obraz()
    {
        foreach (var item in all)
        {
            item.SetActive(false);
        }
        obraz.SetActive(true);
    }
    public void Zvuk()
    {
        foreach (var item in all)
        {
            item.SetActive(false);
        }
        zvuk.SetActive(true);
    }
    public void Ovladani()
    {
        foreach (var item in all)
        {
            item.SetActive(false);
        }
        ovladani.SetActive(true);
    }
    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volume", volume);
        PlayerPrefs.SetFloat("volume", volume);
    }
    public void SetFullscren(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }
    public void NextResolution()
    {
        index++;
        // Wraps past the end: with 5 resolutions, index 4 steps to 0. PreviousResolution mirrors
        // this, taking 0 to 4.
        if(index > resolutions.Length - 1)
        {
            index = 0;
        }
        mainText.text = resolutionString[index].ToString();
        // The current fullscreen state is kept while the size changes.
        Screen.SetResolution(resolutions[index].width, resolutions[index].height, Screen.fullScreen);
    }
    public void PreviousResolution()
    {
        index--;
        if (index < 0)
        {
            index = resolutions.Length - 1;
        }
        mainText.text = resolutionString[index].ToString();
        Screen.SetResolution(resolutions[index].width, resolutions[index].height, Screen.fullScreen);
    }
}
