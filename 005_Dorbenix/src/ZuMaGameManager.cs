/*
 * Runs the ball-chain shooting game. StartGameOnClick resets the board and the pool. After that,
 * while the state is Game, Update either advances the chain from the start hole or pulls it back,
 * then handles shot hits, colour matches, same-colour gaps closing and pieces rejoining, in that
 * order. The chain is held in ballSegmentList with one entry per separate piece. Balls are linked
 * through Pre and Next, and progress counts ball spacings along the path. A round ends by setting
 * Succ or Fail and handing over to the UI manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZuMaGameManager : UIAction
{
    public static ZuMaGameManager Instance;

    public ZuMaMapConfig zuMaMapConfig;

    public List<ZuMaBallTypeSprite> ballTypeSpriteList=new List<ZuMaBallTypeSprite>();

    public GameObject ballPrefab;

    public ZuMaObjectPool<ZuMaBall> ballPool;

    public int LevelIndex;
    public GameObject SelectButton;


    /// <summary>
    /// Built in Awake from ballTypeSpriteList. A type missing from the list makes
    /// GetSpriteByBallType return null, and the same type listed twice makes Dictionary.Add throw.
    /// </summary>
    Dictionary<ZuMaBallType, Sprite> ballTypeSpriteDic;

    public Sprite GetSpriteByBallType(ZuMaBallType type)
    {
        if (!ballTypeSpriteDic.ContainsKey(type))
        {
            return null;
        }

        return ballTypeSpriteDic[type];
    }

    private void Awake()
    {
        bgAudio = gameObject.GetComponent<AudioSource>();
        ballTypeSpriteDic = new Dictionary<ZuMaBallType, Sprite>();
        foreach (var item in ballTypeSpriteList)
        {
            ballTypeSpriteDic.Add(item.zuMaBallType, item.sprite);
        }

        Instance = this;
        // Starts paused, so Update does nothing until a later call sets the Game state.
        zuMaGameState = ZuMaGameState.Stop;

        Init();

        BVController.UI.EnableRankPanel = false;


    }
    void Start()
    {
        ZuMaSoundManager.Ins.InitVolume(sound_sound);
        bgAudio.volume = sound_music;
        bgAudio.loop = true;
        BVController.UI.AddTopRightTop(SelectButton);
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
          BVController.CurrentCamera.orthographicSize = 5.5f;
        // The EndPoint child is shown only when the current stage is 4 and hidden otherwise.
        if (EyeYogaV2.Engine.TreatManager.currentStage == 4)
        {
            transform.Find("EndPoint").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("EndPoint").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    /// <param name="isStop"></param>
    public void Stop(bool isStop)
    {
        if (isStop)
        {
            zuMaGameState = ZuMaGameState.Stop;
        }
        else
        {
            zuMaGameState = ZuMaGameState.Game;
        }
    }
    public void StartGameOnClick()
    {

        // Stopping by name first ends any earlier run of StartGame that is still waiting, so that
        // run's speed change cannot cut short the new run's fast first second.
        StopCoroutine("StartGame");
        StartCoroutine("StartGame");
    }

    IEnumerator StartGame()
    {
        // Destroys every ball object left under BallPool, idle pooled ones included, before a
        // fresh pool is built below.
        for (int i = transform.Find("BallPool").childCount - 1; i >= 0; i--)
        {
            Destroy(transform.Find("BallPool").GetChild(i).gameObject);
        }
        ballSegmentList.Clear();
        fallbackList.Clear();
        zuMaGameState = ZuMaGameState.Game;
        ZuMaGameSceneConfig.Ins.SelectLevel();
        zuMaMapConfig.InitMapConfig();
        // A new pool starts with counter at 0 and ten prebuilt inactive balls. counter then tracks
        // how many balls have been emitted so far for this level.
        ballPool = new ZuMaObjectPool<ZuMaBall>(InstanceBallFunc, 10);
        bgAudio.Play();
        gameObject.transform.Find("EndPoint").position = zuMaMapConfig.pathPointList[zuMaMapConfig.pathPointList.Count - 1];
        // The chain rushes in at speed 12 for one second, then settles to 2 progress units per
        // second.
        moveSpeed = 12;
        ZuMaSoundManager.Ins.PlayFastMove();
        yield return new WaitForSeconds(1);
        moveSpeed = 2;
    }



    #region 小球池

    /// <summary>
    /// Pool factory: each ball is created inactive under BallPool, gets a ZuMaBall component added
    /// at runtime, and has SpawnInit called once.
    /// </summary>
    ZuMaBall InstanceBallFunc()
    {
        var obj = Instantiate(ballPrefab, transform.Find("BallPool"));
        obj.SetActive(false);
        var zuMaBall = obj.AddComponent<ZuMaBall>();
        zuMaBall.SpawnInit();
        return zuMaBall;
    }

    #endregion

    #region 小球移动以及状态

    /// <summary>
    /// Holds the lowest-progress ball of each separate chain piece, ordered from the start hole
    /// outward. The last entry holds the ball nearest the fail hole.
    /// </summary>
    private List<ZuMaBall> ballSegmentList = new List<ZuMaBall>();

    public float moveSpeed = 2;

    public ZuMaGameState zuMaGameState;

    private ZuMaMoveState zuMaMoveState;

    /// <summary>
    /// Balls that were just inserted or just closed up after a fallback. SearchDestroy checks them
    /// for a colour match on its next run and then clears the list.
    /// </summary>
    private List<ZuMaBall> searchDestroyList = new List<ZuMaBall>();

    /// <summary>
    /// Balls travelling back toward a same-colour ball across a gap. Each one carries that ball as
    /// its FallbackTarget.
    /// </summary>
    private List<ZuMaBall> fallbackList = new List<ZuMaBall>();

    /// <summary>
    /// Set when a bomb shot flags balls, so SearchDestroy removes them even without a colour match.
    /// SearchDestroy also clears it.
    /// </summary>
    private bool isBomb;

    private AudioSource bgAudio;
    /// <summary>
    /// Order matters here. Inserts queue balls for SearchDestroy in the same frame. Fallback balls
    /// queued by CheckFallbackBall are searched one frame later, after BallSegmentConnect has had
    /// its chance to link them.
    /// </summary>
    private void Update()
    {

        if (zuMaGameState == ZuMaGameState.Game)
        {
            switch (zuMaMoveState)
            {
                case ZuMaMoveState.Forword:
                    {
                        FirstSegmentMove();
                        CheckGameFail();
                        break;
                    }
                case ZuMaMoveState.Back:
                    {
                        SegmentBack();
                        break;
                    }
                default:
                    break;
            }

            ShootBallInsert();
            SearchDestroy();
            CheckFallbackBall();
            BallSegmentConnect();
        }

    }

    /// <summary>
    /// Pulls the chain back for three seconds through SegmentBack, then resumes forward motion.
    /// Calling it also unpauses the game.
    /// </summary>
    public void StartBack()
    {

        zuMaGameState = ZuMaGameState.Game;
        zuMaMoveState = ZuMaMoveState.Back;
        ZuMaScheduleOnce.Start(this, () =>
        {
            zuMaMoveState = ZuMaMoveState.Forword;
        }, 3);
    }

    /// <summary>
    /// 第一段的移动 , 底层的移动
    /// </summary>
    void FirstSegmentMove()
    {
        // count is the total the start hole emits for this level, and ballPool.counter is how many
        // are out.
        int count = ZuMaGameStrategy.SpawnBallCount(ZuMaGameData.LevelIndex); ;
        // Each while loop in this method runs at most once. With no piece on the board and balls
        // still to emit, a single ball is spawned and the frame ends there.
        while (ballPool.counter < count && ballSegmentList.Count == 0)
        {

            //起始生成一排球
            ballPool.counter++;
            var ball = ballPool.GetObject().Init(this, ZuMaGameStrategy.SpawnBallStrategy());
            ballSegmentList.Add(ball);
            return;

        }

        // Reached with an empty board only once counter equals the level's total, meaning every
        // emitted ball has been cleared and the level is won.
        if (ballSegmentList.Count <= 0)
        {
            zuMaGameState = ZuMaGameState.Succ;
            Debug.Log("展示成功面板...");
            ZuMaUIManager.Ins.GameOver(true);
            bgAudio.Stop();
            return;
        }

        var zuMaBall = ballSegmentList[0];



        // A new ball is added in front of the first piece's head only after that head has left the
        // start hole, and the new ball becomes the head.
        while (ballPool.counter < count && zuMaBall.IsExitStartHole())
        {
            //生成一个球
            ballPool.counter++;
            var ball = ballPool.GetObject().Init(this, ZuMaGameStrategy.SpawnBallStrategy());
            ball.Next = zuMaBall;
            zuMaBall.Pre = ball;
            ballSegmentList[0] = ball;
            zuMaBall = ball;
            break;
        }
        // Only the first piece is driven. Each following ball is pushed to stay at least one unit
        // ahead, and larger gaps are left alone. Example: a head at 3.5 moving by 0.04 reaches
        // 3.54, so a Next at 4.2 becomes 4.54 while one at 4.8 stays put.
        zuMaBall.progress += Time.deltaTime * moveSpeed;
        while (zuMaBall.Next != null)
        {
            if (zuMaBall.Next.progress < zuMaBall.progress + 1)
            {
                zuMaBall.Next.progress = zuMaBall.progress + 1;
            }

            zuMaBall = zuMaBall.Next;
        }



    }

    /// <summary>
    /// 检测游戏失败状态
    /// </summary>
    void CheckGameFail()
    {
        if (ballSegmentList.Count == 0)
        {
            return;
        }
        // The round is lost when the last ball of the outermost piece reaches the fail hole. This
        // is checked only while moving forward.
        if (ballSegmentList[ballSegmentList.Count - 1].Tail.IsArriveFailHole())
        {
            ZuMaSoundManager.Ins.PlayFail();
            zuMaGameState = ZuMaGameState.Fail;
            Debug.Log("展示失败面板...");
            bgAudio.Stop();
            ZuMaUIManager.Ins.GameOver(false);
        }
    }

    /// <summary>
    /// 检测玩家射击球是否相撞
    /// </summary>
    void ShootBallInsert()
    {
        //相撞条件检测距离
        float crossDis = 0.6f;

        var shootList = ZuMaShootBallManager.Instance.shootBallList;
        int shootIdx = shootList.Count;
        // Shots are scanned from the end of the list so that RemoveAt on a hit does not skip the
        // next shot.
        while (shootIdx-- > 0)
        {
            bool isChange = false;
            var shootBall = shootList[shootIdx];

            int ballIdx = ballSegmentList.Count;
            // Pieces are scanned from the outermost inward, and each piece from its head along
            // Next. The first ball within 0.6 units of the shot takes the hit.
            while (ballIdx-- > 0)
            {
                var ball = ballSegmentList[ballIdx];
                do
                {
                    if (shootBall.IsCross(ball.transform.position, crossDis))
                    {
                        if (shootBall.zuMaBallType != ZuMaBallType.Bomb)
                        {
                            var newBall = ballPool.GetObject().Init(this, shootBall.zuMaBallType);
                            var next = ball.Next;
                            ball.Next = newBall;
                            newBall.Pre = ball;
                            newBall.Next = next;
                            if (next != null)
                            {
                                next.Pre = newBall;
                            }
                            // The new ball sits right after the hit ball. UpdateBallProgress below
                            // then pushes the rest of the piece out by one unit to make room.
                            newBall.progress = ball.progress + 1;

                            searchDestroyList.Add(newBall);
                            isChange = true;
                        }
                        else
                        {
                            // A bomb flags the hit ball plus BombDestroyCount / 2 balls on each
                            // side within the same piece. With a count of 5 that is 2 per side and
                            // 5 in all, or fewer near a piece's ends.
                            ball.DeleteFlag = true;
                            int count = ZuMaGameStrategy.BombDestroyCount / 2;
                            var b = ball.Pre;
                            while (b != null && count-- > 0)
                            {
                                b.DeleteFlag = true;
                                b = b.Pre;
                            }
                            count = ZuMaGameStrategy.BombDestroyCount / 2;
                            b = ball.Next;
                            while (b != null && count-- > 0)
                            {
                                b.DeleteFlag = true;
                                b = b.Next;
                            }
                            isBomb = true;
                            ZuMaSoundManager.Ins.PlayBomb();
                        }
                        shootList.RemoveAt(shootIdx);
                        ZuMaShootBallManager.Instance.Recovery(shootBall);
                        break;
                    }
                    else
                    {
                        ball = ball.Next;
                    }
                } while (ball != null);

                // After an insert the whole piece is respaced from its head, and the scan moves on
                // to the next shot.
                if (isChange)
                {
                    UpdateBallProgress(ballSegmentList[ballIdx]);
                    break;
                }

                // After a bomb the piece loop stops, and isBomb stays set until SearchDestroy
                // runs.
                if (isBomb)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 搜索消除可消除球
    /// </summary>
    void SearchDestroy()
    {
        bool isDestroy = false;
        //首先搜索需要消除的地方
        int searchIndex = searchDestroyList.Count;
        while (searchIndex-- > 0)
        {
            // SameColorCount returns the run of matching balls around the queued ball. A run of
            // three or more is flagged for removal; otherwise only the insert sound plays.
            if (searchDestroyList[searchIndex].SameColorCount(out var list) >= 3)
            {
                isDestroy = true;
                foreach (var item in list)
                {
                    item.DeleteFlag = true;
                }

                ZuMaSoundManager.Ins.PlayDestroy();
            }
            else
            {
                ZuMaSoundManager.Ins.PlayInsert();
            }
        }

        searchDestroyList.Clear();

        //没有需要消除的球，返回
        if (!isDestroy && !isBomb)
        {
            return;
        }
        // Clearing the bomb flag here means bomb-flagged balls are removed in this pass only.
        isBomb = false;

        //确认有需要消除的球，从后往前遍历
        int segmentIndex = ballSegmentList.Count;
        // Walks each piece from head to tail. Flagged balls are unlinked on both sides and
        // recycled. Each surviving ball directly after a flagged one starts a new piece, collected
        // in midList. head or tail becomes null if the first or last ball was removed.
        while (segmentIndex-- > 0)
        {
            //执行分段删除逻辑
            var ball = ballSegmentList[segmentIndex];
            var head = ball.Head;
            var tail = ball.Tail;
            var midList = new List<ZuMaBall>();

            bool segmentChange = false;
            do
            {
                //当前球需要删除
                if (ball.DeleteFlag)
                {
                    segmentChange = true;

                    if (ball.Pre != null)
                    {
                        ball.Pre.Next = null;
                    }

                    if (ball.Next != null)
                    {
                        ball.Next.Pre = null;
                        if (!ball.Next.DeleteFlag)
                        {
                            midList.Add(ball.Next);
                        }
                    }

                    if (ball == head)
                    {
                        head = null;
                    }

                    if (tail == ball)
                    {
                        tail = null;
                    }
                    ZuMaFXManager.Instance.ShowDestroyFX(ball.transform.position);
                    ball.Recovery();
                }

                ball = ball.Next;
            } while (ball != null);

            // Example: a piece A B C D E with B, C and D flagged keeps A as this entry and inserts
            // E's piece after it. It then checks whether A and E share a colour, so that E can
            // fall back toward A.
            if (segmentChange)
            {
                //分割成多段
                if (head != null)
                {
                    ballSegmentList[segmentIndex] = head;

                    if (tail != null && head != tail.Head)
                    {
                        ballSegmentList.Insert(segmentIndex + 1, tail.Head);
                    }
                }
                else if (tail != null)
                {
                    ballSegmentList[segmentIndex] = tail.Head;
                }
                else
                {
                    ballSegmentList.RemoveAt(segmentIndex);
                }


                //判断后续是否需要回退

                if (tail != null)
                {
                    // The tail piece was already inserted above, so it is dropped from midList to
                    // avoid listing it twice.
                    midList.Remove(tail.Head);
                }
                ZuMaBall startBall = null;
                // startBall is the last ball before the gap nearest the outer end. It comes from
                // the last middle piece, otherwise the surviving head piece, otherwise the
                // previous piece in the list.
                if (midList.Count > 0)
                {
                    startBall = midList[midList.Count - 1].Tail;
                }
                else if (head != null)
                {
                    startBall = head.Tail;
                }
                else if (segmentIndex > 0)
                {
                    startBall = ballSegmentList[segmentIndex - 1].Tail;
                }

                if (startBall != null)
                {
                    // endBall is the first ball after that gap. It comes from the surviving tail
                    // piece, otherwise the next piece in the list.
                    ZuMaBall endBall = null;
                    if (tail != null)
                    {
                        endBall = tail.Head;
                    }
                    else if (segmentIndex + 1 <= ballSegmentList.Count - 1)
                    {
                        endBall = ballSegmentList[segmentIndex + 1];
                    }

                    if (endBall != null && endBall.zuMaBallType == startBall.zuMaBallType)
                    {
                        //end的progress赋值为startBall的progress，并且进入回退状态
                        endBall.FallbackTarget = startBall;
                        fallbackList.Add(endBall);
                    }
                }
                // Middle pieces go right after the head piece, or at this index when the head was
                // removed, so the list stays ordered by progress.
                ballSegmentList.InsertRange(head != null ? segmentIndex + 1 : segmentIndex, midList);
            }
        }
    }

    /// <summary>
    /// 检测回退球，这些球已经到达消除目的地
    /// </summary>
    void CheckFallbackBall()
    {
        // Fallback balls retreat at 15 units per second, respacing the balls after them. A ball is
        // dropped from the list once it or its target has been recycled.
        int fallbackIndex = fallbackList.Count;
        while (fallbackIndex-- > 0)
        {
            var fallbackZuMaBall = fallbackList[fallbackIndex];
            //球已经消除
            if (!fallbackZuMaBall.gameObject.activeSelf
                || !fallbackZuMaBall.FallbackTarget.gameObject.activeSelf)
            {
                fallbackList.RemoveAt(fallbackIndex);
                continue;
            }
            fallbackZuMaBall.progress -= Time.deltaTime * 15f;
            UpdateBallProgress(fallbackZuMaBall);

            //进度已经小于等于目标，加入到检测队列
            if (fallbackZuMaBall.progress <= fallbackZuMaBall.FallbackTarget.progress + 1)
            {
                // Within one unit of the target the ball is queued for a match check.
                // BallSegmentConnect, which runs next in Update, joins pieces using the same
                // one-unit test.
                searchDestroyList.Add(fallbackZuMaBall);
                fallbackList.RemoveAt(fallbackIndex);
            }
        }
    }

    /// <summary>
    /// Sets each ball after the given one to exactly one unit past its predecessor, up to the end
    /// of the piece. This closes gaps as well as overlaps.
    /// </summary>
    void UpdateBallProgress(ZuMaBall zuMaBall)
    {
        while (zuMaBall != null)
        {
            if (zuMaBall.Next != null)
            {
                zuMaBall.Next.progress = zuMaBall.progress + 1;
            }

            zuMaBall = zuMaBall.Next;
        }
    }

    /// <summary>
    /// 检测段与段之间是否需要相接
    /// </summary>
    void BallSegmentConnect()
    {
        int segmentIndex = ballSegmentList.Count;
        // Compares each piece with the one before it, from the outermost inward. Index 0 has no
        // predecessor.
        while (segmentIndex-- > 1)
        {
            var ball = ballSegmentList[segmentIndex];
            var preBallTail = ballSegmentList[segmentIndex - 1].Tail;

            // Pieces join when the inner piece's tail is within one unit of the head. Example: a
            // tail at 7.3 and a head at 8.2 gives 7.3 ≥ 7.2, so the head moves to 8.3, the piece
            // is respaced and its list entry is removed.
            if (preBallTail.progress >= ball.progress - 1)
            {
                ball.progress = preBallTail.progress + 1;
                UpdateBallProgress(ball);
                preBallTail.Next = ball;
                ball.Pre = preBallTail;
                ballSegmentList.RemoveAt(segmentIndex);
            }
        }
    }

    /// <summary>
    /// 回退
    /// </summary>
    void SegmentBack()
    {
        int segmentCount = ballSegmentList.Count;
        if (segmentCount <= 0)
        {
            return;
        }
        // Only the outermost piece retreats. Its last ball moves back 16 units per second and
        // pulls each earlier ball to stay at least one unit behind it.
        var ball = ballSegmentList[segmentCount - 1].Tail;
        ball.progress -= Time.deltaTime * 16f;
        while (ball.Pre != null)
        {
            if (ball.Pre.progress > ball.progress - 1)
            {
                ball.Pre.progress = ball.progress - 1;
            }

            ball = ball.Pre;

            //球退到了最开始起点
            if (ball.progress < 0)
            {
                // Once a ball drops below progress 0, it and every ball before it are recycled,
                // and counter is lowered once per ball so FirstSegmentMove emits them again. The
                // ball after it becomes the piece's head.
                ballSegmentList[segmentCount - 1] = ball.Next;
                ball.Next.Pre = null;
                do
                {
                    ballPool.counter--;
                    ball.Recovery();
                    ball = ball.Pre;
                } while (ball != null);
                break;
            }
        }
    }


    #endregion


}
