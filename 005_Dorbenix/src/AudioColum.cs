using UnityEngine;

public class AudioColum : MonoBehaviour
{
    public bool isBg = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Volume is read every frame so settings changes apply at once; needs an AudioSource on
        // this object.
        if (isBg)
        {
            GetComponent<AudioSource>().volume = BVController.UI.sound_music;
        }
        else
        {
            GetComponent<AudioSource>().volume = BVController.UI.sound_sound;
        }
    }
}
