/*
 * Sets up the bomb-grid play screen. Awake hides the result and help panels and wires the start,
 * help and back buttons. Start points BVController at this canvas, sets the camera size, origin
 * and score text, and enables the grid. Each frame, the music and effect volumes are copied from
 * uiAction onto the two audio sources.
 */
using UnityEngine;
using UnityEngine.UI;

public class Saolei_GameControl : MonoBehaviour
{
    public Button startPlay;
    public Saolei_GridManager gridManager;
    public Button illustrateBtn;
    public Button backBtn;
    public Saolei_IllustrateWin illustrateWin;
    public Saolei_Float floatWin;
    public UIAction uiAction;
    public AudioSource audioBg;
    public AudioSource audio;
    public AudioClip winA;
    public AudioClip loseA;
    public AudioClip click;
    public Text curScoreTxt;

    /// <summary>
    /// ShowAllBomb in Saolei_GameManager sets totalScore to the number of non-bomb cells; curScore
    /// rises by one for each cell whose sprite changes when it is revealed.
    /// </summary>
    public int totalScore;
    public int curScore;
    public Canvas canvas;


    // Use this for initialization
    void Awake()
    {
        floatWin.gameObject.SetActive(false);
        illustrateWin.gameObject.SetActive(false);
        floatWin.Init(0, uiAction, 0);

        //游戏开始状态设置
        gridManager.enabled = false;
        startPlay.onClick.AddListener(() =>
        {
            gridManager.enabled = true;
            startPlay.gameObject.SetActive(false);
        });

        //图解按钮点击
        illustrateBtn.onClick.AddListener(() =>
        {
            illustrateWin.gameObject.SetActive(true);
        });

        //返回主菜单按钮点击
        backBtn.onClick.AddListener(() =>
        {
            uiAction.BackMainGame();

        });
    }


    void Start()
    {
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
        BVController.CurrentCamera.orthographicSize = 14f;
        BVController.ZERO.position = new Vector3(14.8f, 10.86f, 0);
        BVController.UI.EnableScoreText = true;
        gridManager.enabled = true;
    }

    private void Update()
    {
        // These are read every frame, so any change to uiAction's settings applies at once.
        audioBg.volume = uiAction.sound_music;
        audio.volume = uiAction.sound_sound;
    }
}
