/*
 * Switches the five navigation buttons (skip, top, bottom, left, right) on or off together from
 * three panel flags. The public flags must be set before panel_change is called, because it only
 * reads them.
 */
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;


public class fusioncheck_main : MonoBehaviour
{

    public GameObject btnSkip;
    public GameObject btnTop;
    public GameObject btnBottom;
    public GameObject btnLeft;
    public GameObject btnRight;

    public bool panel_explain_open = false;
    public bool panel_changetype_open = false;
    public bool panel_finish_open = false;

    void Start()
    {

    }

    void Update()
    {
    }
    public void btn_enable()
    {
        Button _btnSkip = btnSkip.GetComponent<Button>();
        Button _btnTop = btnTop.GetComponent<Button>();
        Button _btnBottom = btnBottom.GetComponent<Button>();
        Button _btnLeft = btnLeft.GetComponent<Button>();
        Button _btnRight = btnRight.GetComponent<Button>();

        // Only the Button components are toggled, not their GameObjects, so the buttons stay
        // visible.
        _btnSkip.enabled = true;
        _btnTop.enabled = true;
        _btnBottom.enabled = true;
        _btnLeft.enabled = true;
        _btnRight.enabled = true;
    }
    public void btn_disable()
    {
        Button _btnSkip = btnSkip.GetComponent<Button>();
        Button _btnTop = btnTop.GetComponent<Button>();
        Button _btnBottom = btnBottom.GetComponent<Button>();
        Button _btnLeft = btnLeft.GetComponent<Button>();
        Button _btnRight = btnRight.GetComponent<Button>();

        // The mirror of btn_enable: the same five Button components are switched off.
        _btnSkip.enabled = false;
        _btnTop.enabled = false;
        _btnBottom.enabled = false;
        _btnLeft.enabled = false;
        _btnRight.enabled = false;
    }
    public void panel_change()
    {
        // If any one panel is open, all five buttons are disabled; they are enabled only when
        // every flag is false.
        if (panel_explain_open == false && panel_changetype_open == false && panel_finish_open == false)
        {
            btn_enable();
        }
        else
        {
            btn_disable();
        }
    }
}
