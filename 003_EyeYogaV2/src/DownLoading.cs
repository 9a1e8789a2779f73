/*
 * Pulses a UI Image each frame in a colour picked by the shared SoftwareUpdate.dl_state. States 1
 * to 5 give green, blue, red, magenta or yellow. State 0, or any other value, makes the image
 * fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;

public class DownLoading : MonoBehaviour
{
    private Image image;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha swings between 0 and 0.6 as |sin(t)| and repeats every π seconds; at t = 0.5 it is
        // about 0.29.
        var factor = Mathf.Abs(Mathf.Sin(Time.time)) * 0.6f;
        if (SoftwareUpdate.dl_state == 0)
        {
            image.color = new Color(0, 0, 0, 0);
        }
        else if (SoftwareUpdate.dl_state == 1)
        {
            image.color = new Color(0, 1, 0, factor);
        }
        else if (SoftwareUpdate.dl_state == 2)
        {
            image.color = new Color(0, 0, 1, factor);
        }
        else if (SoftwareUpdate.dl_state == 3)
        {
            image.color = new Color(1, 0, 0, factor);
        }
        else if (SoftwareUpdate.dl_state == 4)
        {
            image.color = new Color(1, 0, 1, factor);
        }
        else if (SoftwareUpdate.dl_state == 5)
        {
            image.color = new Color(1, 1, 0, factor);
        }
        else
        {
            image.color = new Color(0, 0, 0, 0);
        }
    }
}
