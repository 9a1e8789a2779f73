/*
 * Decides each rally from collisions. Paddle and table contacts record which side last touched the
 * ball and reset a timer. Hitting any other object, or 2.2 s without a paddle or table contact,
 * gives one point through PingPangGameManager and asks it for a new serve.
 */
using UnityEngine;

public class PingPangBall : MonoBehaviour
{
    public PingPangQiuPai pingPangPai;
    public AudioSource collisionSound; // 碰撞球桌音效
    public AudioSource collisionPaiSound; // 碰撞球拍音效

    private bool isWoFang = true;
    /// <summary>
    /// Allows one point per ball. Each serve instantiates a new ball, and its OnEnable sets this
    /// back to true.
    /// </summary>
    private bool isSuanFen = true;

    private float outTime;
    private void OnEnable()
    {
        isSuanFen = true;
        outTime = 0f;
    }

    private void OnCollisionEnter(Collision collision)
    {      
        if (collision.gameObject.name.Contains("PingPangPai"))
        {
            outTime = 0f;
            Debug.Log("球碰到球拍了 : " + collision.gameObject.name);      
            // True for PingPangPai_1. The value goes unchanged to SetScore, where true adds to
            // curScore.
            isWoFang = collision.gameObject.name.Equals("PingPangPai_1");
            collisionPaiSound.Play();
            pingPangPai.OnBallCollisionEnter(collision.transform);
        }
        else if(collision.gameObject.name.Contains("PingPangTable"))
        {
            outTime = 0f;
            Debug.Log("球碰到球桌子 : " + collision.gameObject.name);    
            // Landing on PingPangTable_1 sets false, and any other table sets true.
            isWoFang = !collision.gameObject.name.Equals("PingPangTable_1");
            collisionSound.Play();
            
        }
        else //球碰到了墙壁
        {
            Debug.Log("游戏结束 球碰到挡板了 : " + collision.gameObject.name);        

            if (isSuanFen)
            {
                isSuanFen = false;
                PingPangGameManager.Ins.SetScore(isWoFang);
            }

            // A restart is requested on every such contact while the game runs, even after the
            // point was already given.
            if (!PingPangGameManager.Ins.isGameOver)
            {

                PingPangGameManager.Ins.RestartSendBall();
            }
        } 
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name.Contains("PingPangTable"))
        {
            Debug.Log("离开球桌 : " + collision.gameObject.name);
            pingPangPai.OnBallExitTable(collision.gameObject.name == "PingPangTable_1");
        }
    }

    public void Update()
    {
        if (PingPangGameManager.Ins.isGameOver) return;

        outTime += Time.deltaTime;

        // Example: if the last paddle or table contact was 2.3 s ago, the side held in isWoFang
        // scores once and a serve follows.
        if(outTime > 2.2f)
        {
            outTime = 0f;
            if (isSuanFen)
            {
                isSuanFen = false;
                PingPangGameManager.Ins.SetScore(isWoFang);
                if (!PingPangGameManager.Ins.isGameOver)
                {
                    PingPangGameManager.Ins.RestartSendBall();
                }
            }
        }
    }

    private void OnDisable()
    {
        isSuanFen = false;
    }
}
