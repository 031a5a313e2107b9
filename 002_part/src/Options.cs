/*
 * Drives the options menu: it mirrors AudioManager volumes into sliders and back, toggles saved
 * Twitter and cloud-save flags, and runs a visuals screen for resolution, fullscreen and a 3D/VR
 * mode. Volume moves from the audio sources into the sliders in OnEnable, FixedUpdate copies
 * slider values back each step once initialized is set, and Done saves and flushes them.
 * Resolution changes are staged in NewResolutionIndex and bFullscreen and applied by ApplyRes.
 * KeepRes then confirms them, or RevertRes undoes them, either by hand or when CountdownRes times
 * out; a kept change makes Back save and return to the Title scene.
 */
using System;
using System.Diagnostics;
using System.Collections;
using PreviewLabs;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class Options : MonoBehaviour
{
    public GameObject mainScreen;
    public GameObject visualsScreen;
    public AudioManager am;
    public GameObject VolumeControl;
    public UISlider musicSlider;
    public UISlider sfxSlider;
    public UISlider clickSlider;
    public GameObject controllerObj;
    public GameObject twitterObj;
    public UIButton twitterBtn;
    public GameObject cloudObj;
    public UIButton cloudBtn;
    public GameObject visualsButton;

    public SpriteText resText;
    public bool bFullscreen;
    public UIButton fullscreenButton;
    public GameObject keepPopup;
    public SpriteText keepText;

    /// <summary>
    /// Staged index into Screen.resolutions that SmallerRes and LargerRes move and ApplyRes
    /// applies.
    /// </summary>
    private int NewResolutionIndex;
    /// <summary>
    /// Index of the last confirmed resolution; RevertRes returns to it and KeepRes overwrites it.
    /// </summary>
    private int ResolutionIndexInUse;
    private int FirstResolutionIndex;
    /// <summary>
    /// Fullscreen state captured when the visuals screen opens or a change is kept; RevertRes
    /// restores it.
    /// </summary>
    private bool StartFullscreen;
    /// <summary>
    /// Held so a second ApplyRes can stop the running countdown before starting a new one.
    /// </summary>
    private Coroutine countdown;
    public bool bChangedResolutionOptions;

    public GameObject ThreeDeeButton;
    public GameObject ThreeDeeWorld;
    public GameObject quad;
    public Camera leftEyeCamera;
    public OLDTVScreen filter1;
    public OLDTVTube filter2;
    public RenderTexture renderTexture;
    public GameObject roomPrefab;

    /// <summary>
    /// Created by Toggle3D on enable and destroyed by it on disable.
    /// </summary>
    GameObject room;

    /// <summary>
    /// Stays false until OnEnable has copied the live volumes into the sliders, so FixedUpdate
    /// cannot push slider values into the audio before then.
    /// </summary>
    bool initialized;
    private void Awake()
    {
        StartCoroutine(SliderFix());

        // The Twitter and cloud rows are shown only when the platform reports support.
        twitterObj.SetActive(Platform.HasTwitter());
        cloudObj.SetActive(Platform.HasCloudSaves());
    }

    private IEnumerator SliderFix()
    {
        // Activates VolumeControl shifted 2000 units up for two frames, loads the saved volumes,
        // then moves it back to where it was.
        Vector3 originalPosition = VolumeControl.transform.position;

        VolumeControl.transform.position += Vector3.up * 2000;
        VolumeControl.SetActive(true);
        yield return null;
        yield return null;

        // Volume values are set in the volume slider's init method, so need to do it after it has been set active for a frame.
        Stats.LoadVolume(false);
        VolumeControl.transform.position = originalPosition;
    }

    public void OnEnable()
    {
        mainScreen.SetActive(true);
        visualsScreen.SetActive(false);

        VolumeControl.SetActive(true);
        // Sliders take their values from the live audio before initialized is set, so the first
        // FixedUpdate writes the same values back.
        musicSlider.Value = am.musicVolume;
        sfxSlider.Value = am.sfx.volume;
        clickSlider.Value = am.click.volume;

        // Labels are skipped when the platform lacks the feature or the button is unassigned.
        if (Platform.HasCloudSaves() && cloudBtn != null)
        {
            if (Stats.IgnoreCloudSave)
            {
                cloudBtn.Text = "Disabled";
            }
            else
            {
                cloudBtn.Text = "Enabled";
            }
        }

        if (Platform.HasTwitter() && twitterBtn != null)
        {
            if (Stats.Twitter)
            {
                twitterBtn.Text = "Enabled";
            }
            else
            {
                twitterBtn.Text = "Disabled";
            }
        }

        // Controller options are hidden
        if (controllerObj != null)
        {
            controllerObj.SetActive(false);
        }

        initialized = true;
    }

    private void FixedUpdate()
    {
        if (VolumeControl.activeSelf && initialized)
        {
            // Runs each fixed step while the volume control is active, so a dragged slider is
            // heard at once; musicVolume and the music source volume are kept equal.
            AudioSource music = am.music;
            float musicSliderVal = musicSlider.Value;
            am.musicVolume = musicSliderVal;
            music.volume = musicSliderVal;
            am.sfx.volume = sfxSlider.Value;
            am.click.volume = clickSlider.Value;
        }
    }

    public void Controls()
    {
        GameManager.options.SetActive(false);
        GameManager.controls.SetActive(true);
    }

    public void Done()
    {
        // Saves the live source volumes, which FixedUpdate keeps equal to the sliders, then
        // flushes the save system.
        Stats.SaveVolume(am.music.volume, am.sfx.volume, am.click.volume, false);
        SaveSystem.Flush(false);

        GameManager.options.SetActive(false);

        // The pause menu is reopened only outside the Title scene.
        if (Application.loadedLevelName != "Title")
        {
            GameManager.pauseMenu.SetActive(true);
        }
    }

    public void Back()
    {
        // A kept resolution change saves, stops the music at once and goes to Title with LastLevel
        // cleared; the screen reset below still runs afterwards.
        if(bChangedResolutionOptions)
        {
            bChangedResolutionOptions = false;
            Done();
            AudioManager.Instance.StopMusicImmediate();
            GameManager.LastLevel = "";
            GameManager.Transition("Title", true);
        }
      
        mainScreen.SetActive(true);
        visualsScreen.SetActive(false);
    }

    public void ToggleTwitter()
    {
        if (Stats.Twitter)
        {
            Stats.Twitter = false;
            twitterBtn.Text = "Disabled";
        }
        else
        {
            Stats.Twitter = true;
            twitterBtn.Text = "Enabled";
        }
        Stats.SaveTwitter(false);
    }

    public void ToggleCloudSaves()
    {
        if (Stats.IgnoreCloudSave)
        {
            Stats.IgnoreCloudSave = false;
            cloudBtn.Text = "Enabled";
        }
        else
        {
            Stats.IgnoreCloudSave = true;
            cloudBtn.Text = "Disabled";
        }
        Stats.SaveCloudSaves(false);
    }

    public void Visuals()
    {
        mainScreen.SetActive(false);
        visualsScreen.SetActive(true);


        // The staged and the starting fullscreen flags both begin from the actual screen state.
        StartFullscreen = bFullscreen = Screen.fullScreen;
        {
            if (!bFullscreen)
            {
                fullscreenButton.Text = "Disabled";
            }
            else
            {
                fullscreenButton.Text = "Enabled";
            }
            // Takes the first resolution matching the current window size; if none matches,
            // ResolutionIndexInUse keeps its earlier value, 0 on first use.
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                if (Screen.resolutions[i].width == Screen.width && Screen.resolutions[i].height == Screen.height)
                {
                    ResolutionIndexInUse = i;
                    FirstResolutionIndex = ResolutionIndexInUse;
                    break;
                }
            }

            NewResolutionIndex = ResolutionIndexInUse;
            resText.Text = Screen.resolutions[NewResolutionIndex].ToString();
        }

        // The 3D button appears only while a VR device is reported connected.
        ThreeDeeButton.SetActive(CoreStuff.IsVRConnected());
    }

    public void SmallerRes()
    {
        resText.Text = ChangeResolution(-1);
    }

    public void LargerRes()
    {
        resText.Text = ChangeResolution(1);
    }

    /// <summary>
    /// Moves the staged index and wraps at both ends: with 5 resolutions, 4+1 gives 0 and 0−1 gives
    /// 4. The chosen entry's text is returned for display.
    /// </summary>
    public string ChangeResolution(int MoveIndex)
    {
        NewResolutionIndex += MoveIndex;
        if (NewResolutionIndex >= Screen.resolutions.Length)
        {
            NewResolutionIndex = 0;
        }
        else if (NewResolutionIndex < 0)
        {
            NewResolutionIndex = Screen.resolutions.Length - 1;
        }
        return Screen.resolutions[NewResolutionIndex].ToString();
    }

    public void ToggleFullscreen()
    {
        bFullscreen = !bFullscreen;
        if (!bFullscreen)
        {
            fullscreenButton.Text = "Disabled";
        }
        else
        {
            fullscreenButton.Text = "Enabled";
        }
    }

    public void ApplyRes()
    {
        // The size is applied with the current fullscreen state first, then fullscreen switches to
        // the staged value.
        Screen.SetResolution(Screen.resolutions[NewResolutionIndex].width, Screen.resolutions[NewResolutionIndex].height, Screen.fullScreen);
        Screen.fullScreen = bFullscreen;
        keepPopup.SetActive(true);
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCoroutine(CountdownRes());
    }

    public IEnumerator CountdownRes()
    {
        float count = 0;
        // One tick per second, ending early once KeepRes or RevertRes hides the popup; count 0
        // shows 20 and count 20 shows 0, so the timeout comes after about 21 seconds.
        while (keepPopup.activeInHierarchy && count < 21)
        {
            keepText.Text = "Keep these settings? The game will need to restart to apply these changes. No progress will be lost.\n" + (int)(20 - count) + "...";
            yield return new WaitForSeconds(1);
            count++;
        }
        // Only a timeout with the popup still up reverts.
        if (count >= 21 && keepPopup.activeInHierarchy)
        {
            RevertRes();
        }
    }

    public void RevertRes()
    {
        Screen.SetResolution(Screen.resolutions[ResolutionIndexInUse].width, Screen.resolutions[ResolutionIndexInUse].height, Screen.fullScreen);
        Screen.fullScreen = StartFullscreen;
        keepPopup.SetActive(false);
    }

    public void KeepRes()
    {
        // Commits the staged settings and sets the flag that makes the next Back restart at the
        // Title scene.
        ResolutionIndexInUse = NewResolutionIndex;
        StartFullscreen = bFullscreen;
        keepPopup.SetActive(false);
        bChangedResolutionOptions = true;
    }

    public void Toggle3D()
    {
        // The current mode is read from whether ThreeDeeWorld is active. Disabling turns VR off
        // first and gives the camera back to the screen; enabling builds the room, renders the
        // main camera into renderTexture and turns VR on last.
        if (ThreeDeeWorld.activeInHierarchy)
        {
            CoreStuff.EnableVR(false);
            GameManager.b3DMode = false;
            Debug.Log("Disabling 3D");
            ThreeDeeWorld.SetActive(false);
            quad.SetActive(false);
            GameManager.MainCamera.targetTexture = null;
            Cursor.visible = true;
            if (room)
            {
                Destroy(room);
            }
        }
        else
        {
            room = (GameObject)Instantiate(roomPrefab, new Vector3(0, 3224, -2899), Quaternion.identity);
            room.transform.parent = ThreeDeeWorld.transform;
            GameManager.b3DMode = true;
            Debug.Log("Enabling 3D");
            ThreeDeeWorld.SetActive(true);
            quad.SetActive(true);
            GameManager.MainCamera.targetTexture = renderTexture;
            Cursor.visible = false;
            CoreStuff.EnableVR(true);
        }
    }
}
