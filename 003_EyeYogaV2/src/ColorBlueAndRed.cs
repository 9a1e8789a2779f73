/*
 * Tints an Image or SpriteRenderer with the left or right stereo colour each frame. All instances
 * share one template material loaded from Resources, but each instance works on its own copy, so
 * changing one object's colour leaves the others alone.
 */
using EyeYogaV2;
using JALLERO.Stero;
using UnityEngine;

public class ColorBlueAndRed : MonoBehaviour
{
    public static Material ColorRed;
    public float Min = 0;
    public float Border;
    public int state = 0;
    public bool UnUseAlpha = false;
    Material material;
    private void Awake()
    {
        if (ColorRed == null)
        {
            ColorRed = Resources.Load<Material>("Material/ColorRed");
        }
        if (material == null)
        {
            material = new Material(ColorRed);
        }
        var ui = this.GetComponent<UnityEngine.UI.Image>();
        var sr = this.GetComponent<SpriteRenderer>();
        // An Image wins over a SpriteRenderer; if neither is present the copy is made but attached
        // nowhere.
        if (ui != null)
        {
            ui.material = material;
        }
        else if (sr != null)
        {
            sr.material = material;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // AlphaManager.IsEnable is global, so with several instances the one updated last in a
        // frame decides it.
        if (UnUseAlpha)
        {            
             AlphaManager.IsEnable = false;
        }
        else
        {
            AlphaManager.IsEnable = true;
        }
        if(state == 1) //绿色眼镜左眼左脑   
        {
            material.SetColor("_Color", SteroColor.ColorLeft);               
        }
        else  //绿色眼镜右眼右脑   
        {
            material.SetColor("_Color", SteroColor.ColorRight);                
        }
    }
}
