/*
 * Drives a pair of UI buttons, each of which shows its own hand graphic when clicked. Awake wires
 * the click handlers, hides both hands, records their starting anchored positions and reads the
 * sound volume from stored settings. Start then calls Show, which picks the visible buttons from
 * GameParam.fuseType. Clicking one button shows its hand, hides the other and plays the click
 * sound at the stored volume.
 */
using EyeYogaV2;
using UnityEngine;
using UnityEngine.UI;

public class ChoneBtn : MonoBehaviour
{
    public GameObject handSanKai;
    public GameObject handJiHe;
    public GameObject btnSanKai;
    public GameObject btnJiHe;
    /// <summary>
    /// 转速 : 角度变弧度 = π * n(转/分钟) / 60
    /// </summary>
    public float speed;
    /// <summary>
    /// 手指动画移动距离
    /// </summary>
    public float distance;
    /// <summary>
    /// 迭代时间
    /// </summary>
    public float t;
    /// <summary>
    /// 三开按钮初始位置中心坐标
    /// </summary>
    public Vector2 rawHandSanKai;
    /// <summary>
    /// 汇聚按钮初始位置中心坐标
    /// </summary>
    public Vector2 rawHandJiHe;

    public AudioClip audioClick;
    float volume_bgm;
    float volume_sound;
    void Awake()
    {
        btnSanKai.GetComponent<Button>().onClick.AddListener(btnSanKaiClick);
        btnJiHe.GetComponent<Button>().onClick.AddListener(btnJiHeClick);

        handSanKai.SetActive(false);
        handJiHe.SetActive(false);

        // 3/2 · π evaluates to about 4.712.
        speed =  3f/2f*Mathf.PI;
        distance = 6f;

        rawHandSanKai = handSanKai.GetComponent<RectTransform>().anchoredPosition;
        rawHandJiHe = handJiHe.GetComponent<RectTransform>().anchoredPosition;

        // float.Parse throws if a stored value is not a number; with nothing stored, the default
        // "0" gives volume 0, so the click plays silently.
        volume_bgm = float.Parse(Edata.GetData("Sound_BG", "0"));
        volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));
    }
    void Start()
    {
        Show();       
    }

    // Update is called once per frame
    void Update()
    {
    }
   
    public  void btnSanKaiClick()
    {
        handSanKai.SetActive(true);
        handJiHe.SetActive(false);

        AudioSource.PlayClipAtPoint(audioClick, TipsController.AudioPositon(), volume_sound);
    }

    public void btnJiHeClick()
    {
        handSanKai.SetActive(false);
        handJiHe.SetActive(true);

        AudioSource.PlayClipAtPoint(audioClick, TipsController.AudioPositon(), volume_sound);
    }

    public void Show()
    {
        // fuseType 0 shows only btnSanKai, 1 only btnJiHe, and any other value shows both.
        if (GameParam.fuseType == 0)
        {
            btnSanKai.SetActive(true);
            btnJiHe.SetActive(false);
            return;
        }
        if (GameParam.fuseType == 1)
        {
            btnSanKai.SetActive(false);
            btnJiHe.SetActive(true);
            return;
        }

        btnSanKai.SetActive(true);
        btnJiHe.SetActive(true);
    }

    public void HideHand()
    {
        handSanKai.SetActive(false);
        handJiHe.SetActive(false);
    }
}
