/*
 * Controls the two paddles and the ball. StartGame places both paddles at fixed start positions
 * and serves a new ball from paddle 1. Update moves paddle 1 to the mouse and lets paddle 2 track
 * the ball. Each paddle contact reported by the ball destroys it and spawns a replacement pushed
 * away from the paddle that was hit. OnBallExitTable and InvokeSetFalse set the flags that turn
 * paddle 2's tracking on and off.
 */
using UnityEngine;

public class PingPangQiuPai : MonoBehaviour
{
    public Camera camera;
    public GameObject pingPangBall;
    public Transform pingPangPai_1;
    public Transform pingPangPai_2;

    /// <summary>
    /// The random sideways force range and the forward force for balls served from paddle 1. The
    /// ...2 pair is for paddle 2, and both apply a fixed downward force of 10.
    /// </summary>
    public float forceX;
    public float forceZ;
    public float forceX2;
    public float forceZ2;

    private GameObject curBall;

    private Vector3 paiStartPos_1;
    private Vector3 paiStartPos_2; 

    private bool isExitTable_1;
    private bool isExitTable_2;
   

    private bool isDragging; //是否在移动
    private Vector2 mousePosition;

    private void Start()
    {
        paiStartPos_1 = new Vector3(0, 0, -15.411f);
        paiStartPos_2 = new Vector3(0, 0, -13.601f);
    }

    public void StartGame()
    {
        paiStartPos_1 = new Vector3(0, 0, -15.411f);
        paiStartPos_2 = new Vector3(0, 0, -13.601f);

        // MovePosition takes effect on the physics step, so position is also set to place the
        // paddles at once.
        pingPangPai_1.GetComponent<Rigidbody>().MovePosition(paiStartPos_1);
        pingPangPai_2.GetComponent<Rigidbody>().MovePosition(paiStartPos_2);
        pingPangPai_1.position = paiStartPos_1;
        pingPangPai_2.position = paiStartPos_2;
        pingPangPai_1.gameObject.SetActive(true);
        pingPangPai_2.gameObject.SetActive(true);

        OnGameReady(true);
    }

    private void OnGameReady(bool isFirst)
    {

        // Only one ball exists at a time, because the previous one is destroyed before a new copy
        // of the prefab is made.
        if (curBall != null)
        {

            Destroy(curBall);
        }

        curBall = Instantiate(pingPangBall, transform);
        curBall.SetActive(true);

        if (isFirst)
        {
            // The ball spawns 0.1 toward paddle 2, whose start z is larger. Paddle 2's ball spawns
            // 0.1 toward paddle 1.
            curBall.transform.position = paiStartPos_1 + new Vector3(0,0, 0.1f);
            curBall.GetComponent<Rigidbody>().AddForce(Random.Range(-forceX, forceX), -10, forceZ);
        }
        else
        {
            curBall.transform.position = paiStartPos_2 + new Vector3(0, 0, -0.1f);
            curBall.GetComponent<Rigidbody>().AddForce(Random.Range(-forceX2, forceX2), -10, forceZ2);
        }
    }

    private void OnSendBall(bool isFirst)
    {

        // Keeps the x where the ball was hit. The start x is 0, so a hit at x 0.3 gives (0.3, 0,
        // -15.311), back at height 0.
        float randomX = paiStartPos_1.x;
        if (curBall!=null)
        {         
            randomX = curBall.transform.position.x;
            Destroy(curBall);
        }
   
        curBall = Instantiate(pingPangBall, transform);
        curBall.SetActive(true);

        if (isFirst)
        {
            curBall.transform.position = paiStartPos_1 + new Vector3(randomX, 0, 0.1f);
            curBall.GetComponent<Rigidbody>().AddForce(Random.Range(-forceX, forceX), -10, forceZ);
        }
        else
        {
            curBall.transform.position = paiStartPos_2 + new Vector3(randomX, 0, -0.1f);
            curBall.GetComponent<Rigidbody>().AddForce(Random.Range(-forceX2, forceX2), -10, forceZ2);
        }
    }

    public void Update()
    {
        // Once the ball leaves the computer side's table, the computer paddle follows the ball's x
        // and y each frame at a fixed depth, until it returns the ball.
        if(curBall!=null && isExitTable_2)
        {
            pingPangPai_2.GetComponent<Rigidbody>().MovePosition(new Vector3(curBall.transform.position.x,
                curBall.transform.position.y,
                pingPangPai_2.position.z));
        }

        if (PingPangGameManager.Ins.isGameOver)
        {
            
            // Runs every frame while the game is over, keeping both paddles hidden until StartGame
            // turns them back on.
            GameOver();
        }
        else
        {
            Vector3 mousePos = Input.mousePosition;
            Vector3 pos = camera.ScreenToWorldPoint(mousePos);

            // The cursor shows only in the top 15% of the screen, for example above y 918 on a
            // 1080-pixel screen.
            if (mousePos.y > Screen.height * 0.85f)
            {
                Cursor.visible = true;
            }
            else
            {
                Cursor.visible = false;
            }
            pingPangPai_1.GetComponent<Rigidbody>().MovePosition(new Vector3(pos.x, pos.y, pingPangPai_1.transform.position.z));

        }
        
    }

    private void GameOver()
    {
        pingPangPai_1.gameObject.SetActive(false);
        pingPangPai_2.gameObject.SetActive(false);
    }

    private void InvokeSetFalse()
    {
        isExitTable_1 = false;
        isExitTable_2 = false;


    }

   

    /// <summary>
    /// Both paddles respond by replacing the ball with a new serve from the paddle that was hit;
    /// the computer's hit also ends its tracking.
    /// </summary>
    public void OnBallCollisionEnter(Transform other)
    {


        if (pingPangPai_1.Equals(other))
        {
            OnSendBall(true);
        }
        else
    {
            InvokeSetFalse();
            OnSendBall(false);

            


        }
    }

    public void OnBallExitTable(bool isLeft)
    {

      
        // The flags are exclusive: leaving any table half other than PingPangTable_1 turns on
        // paddle 2's tracking.
        isExitTable_1 = isLeft;
        isExitTable_2 = !isLeft;

       
    }
}
