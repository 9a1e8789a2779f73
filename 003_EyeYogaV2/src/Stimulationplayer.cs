/*
 * On Awake it sets SteroController.bandAlpha to 0 and MatStartIndex to 1, registers its canvas
 * with BVController and switches to treatment 3. Start copies the band width into E and sizes the
 * raw image. Every frame it then resets the material's view width and height and the image scale
 * to 1.
 */
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class Stimulationplayer : MonoBehaviour
{
    public GameObject rotateTip;
    public RawImage rawImage;
    public MaterialSetter setter;
    public float E = 50;
    public Canvas canvas;
    void Awake()
    {      
        SteroController.bandAlpha = 0;
        SteroController.MatStartIndex = 1;
        BVController.GameCanvas = canvas;
        BVController.ChangeTreat(3);
    }

    void Start()
    {
        E = SteroController.bandWidth;
        var _tempWidth = Screen.width * 0.7f;
        // Height is three quarters of width, giving a 4:3 box 70% of the screen width wide; for
        // example, a 1920 px screen gives 1344 by 1008.
        var _tempHeight = _tempWidth * 0.75f;
        rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(_tempWidth, _tempHeight);
    }
   
    void Update()
    {
        rawImage.material.SetFloat("_viewwidth", 1f);
        rawImage.material.SetFloat("_viewheight", 1f);
        rawImage.transform.localScale = new Vector3(1, 1, 1);
    }
}
