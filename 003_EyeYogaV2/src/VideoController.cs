using UnityEngine;
using EyeYogaV2.Engine;
using UnityEngine.Video;
using UnityEngine.UI;
using System;

/// <summary>
/// Ties the volume slider to the saved Sound_BG value and the video player's audio track.
/// </summary>
public class VideoController : MonoBehaviour
{
    //Components
    public Slider slider_sound;
    public VideoPlayer videoPlayer;

    private void Awake()
    {
        slider_sound.onValueChanged.AddListener(ChangeVol);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        Debug.Log("VideoController OnEnable!");
        float bgVol = System.Convert.ToSingle(Edata.GetData("Sound_BG", "0"));
        // Setting the value raises onValueChanged only when it changes, so ChangeVol is also
        // called directly to save the value back and apply it to the player.
        slider_sound.value = bgVol;
        ChangeVol(slider_sound.value);

    }

    // Update is called once per frame
    void Update()
    {
                
    }

    void ChangeVol(float v)
    {
        Edata.SetData("Sound_BG", v.ToString());

        if (videoPlayer != null) {
            // Only audio track 0 is adjusted.
            videoPlayer.SetDirectAudioVolume(0, v);
        }
    }
}
