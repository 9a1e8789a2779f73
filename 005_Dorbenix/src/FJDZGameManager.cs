/*
 * Runs the shooter round. Awake publishes the single instance that guns and backgrounds read, and
 * Start begins a round. Pause, resume and game over each set gameState and Time.timeScale
 * together. While the game is running, a repeating timer raises spawn difficulty every 30 seconds,
 * and the score text is refreshed only when score changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EyeYogaV2.Engine;
using UnityEngine.UI;

public class FJDZGameManager : MonoBehaviour
{
    public static FJDZGameManager _instance;
    public int score = 0;
    public Text guiText;
    public GameState gameState = GameState.Start;
    public FJDZPlayer fjPlayer;
    public FJDZSpawn spawn;
    public AudioSource bgmAudioSource;
    public UIAction iAction;

    private int curScore;

    void Awake()
    {
        _instance = this;
        JALLERO.Stero.SteroController.SetOrthographicSize(4);
    }

    private void Start()
    {
        GetComponent<AudioSource>().volume = iAction.sound_music;
        StartGame();

        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        // Both UI panels route through PauseGame, so showing one pauses the game and hiding it
        // resumes; OnDestroy removes these handlers.
        BVController.UI.ShowRankPanelAction += PauseGame;
        BVController.UI.ShowTipPanelAction += PauseGame;
        BVController.UI.SetParameterStyle(TreatManager.currentStage == 1 ? Color.black : Color.white, 24);
    }

    private void OnDestroy()
    {
        BVController.UI.ShowRankPanelAction -= PauseGame;
        BVController.UI.ShowTipPanelAction -= PauseGame;
    }

    private void PauseGame(bool isStop)
    {
        if (isStop)
            pauseGame();
        else
            continueGame();
    }

    void Update()
    {
        if (gameState == GameState.Runing)
        {
            // curScore and score both start at 0, so the text is first written after the first
            // point.
            if (curScore != score)
            {
                curScore = score;
                guiText.text = "Score:" + score.ToString();
                iAction.SetScoreText(score.ToString());
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only toggles between running and paused; in the Start or GameOver state it
            // does nothing.
            transfromGameState();
        }
    }

    public void transfromGameState()
    {
        if (gameState == GameState.Runing)
        {
            pauseGame();
        }
        else if (gameState == GameState.Pause)
        {
            continueGame();
        }
    }

    public void pauseGame()
    {
        // A time scale of 0 also stops all deltaTime-based movement and the scaled Invoke timers.
        Time.timeScale = 0;
        gameState = GameState.Pause;
    }

    public void continueGame()
    {
        Time.timeScale = 1;
        gameState = GameState.Runing;
    }

    public void StartGame()
    {
        bgmAudioSource.Play();
        spawn.StartGame();
        fjPlayer.StartGame();
        score = 0;
        gameState = GameState.Runing;

        // Cancelling first keeps a restart from stacking a second 30-second level-up timer.
        CancelInvoke("GameHardLevelUp");
        InvokeRepeating("GameHardLevelUp", 30f, 30f);
    }

    private void GameHardLevelUp()
    {
        spawn.HardLevelUp();
    }

    public void GameOver()
    {
        CancelInvoke("GameHardLevelUp");

        bgmAudioSource.Stop();
        spawn.StopGame();
        fjPlayer.StopGame();
        gameState = GameState.GameOver;
        iAction.OpenGameoverPanel("游戏结束");
    }
}
