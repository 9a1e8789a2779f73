/*
 * Runs a bubble-shooter board as a Unity component. Start fills the grid from a randomly chosen
 * level and loads a shooter plus a smaller preview. Update turns mouse input into an aiming angle
 * and, on release, a shot that IsFinalParkingIndex moves each frame, bouncing off the side walls.
 * When the shot stops, ParkBubble snaps it to a cell, pops a same-type group of three or more,
 * drops bubbles cut off from row 0, adds to the score and periodically lowers the compressor one
 * row. WinOrLose then reloads a level when the grid is empty or ends the game when bubbles reach
 * the bottom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using System;

/// <summary>
/// The CSharp main entry of the game.
/// </summary>
public class PPLBubbleManager : MonoBehaviour
{
    /// <summary>
    /// The time to wait until the new root bubbles are drawn.
    /// </summary>
    public int timeBeforeNewRoot = 3;

    /// <summary>
    /// When there are some collisions between two bubbles, this value is used for half of the collision epsilon.
    /// </summary>
    public float collisionEpsilon = 0.82f;

    /// <summary>
    /// The ball.
    /// </summary>
    public GameObject ball;

    /// <summary>
    /// The cannon.
    /// </summary>
    public GameObject cannon;

    /// <summary>
    /// The score label.
    /// </summary>
    public Text scoreText;
    /// <summary>
    /// The high label.
    /// </summary>
    public Text highText;
    /// <summary>
    /// Game-over panel and its two labels; loseCallback fills the labels with the final score and
    /// the stored high score, and OnClickRestart hides the panel.
    /// </summary>
    public GameObject gameOverGameObject;
    public Text gameOverScoreText;
    public Text gameOverHighText;

    /// <summary>
    /// Where the bubbles are landed.
    /// </summary>
    public GameObject compressor;

    /// <summary>
    /// Supplies the music and sound volumes read in Start and receives the running score, the
    /// high-score title and value, and the game-over request.
    /// </summary>
    public UIAction iAction;

    /// <summary>
    /// The compressor level.
    /// </summary>
    private int _compressorLevel;

    /// <summary>
    /// The new root.
    /// </summary>
    private int _newRoot;

    /// <summary>
    /// The grid.
    /// </summary>
    private PPLBubbleGrid _grid;

    /// <summary>
    /// The shooter.
    /// </summary>
    private PPLBubble _shooter;

    /// <summary>
    /// The next.
    /// </summary>
    private PPLBubble _next;

    /// <summary>
    /// If this bubble is firing.
    /// </summary>
    private bool _fired;
    /// <summary>
    /// Gate for input, movement and losing: Update does nothing while it is false, and loseCallback
    /// returns early, so a loss is handled once until GameStart sets it again 0.5 seconds after a
    /// start or restart click.
    /// </summary>
    private bool gameStart;

    /// <summary>
    /// The shooting angle.
    /// </summary>
    private float _shootingAngle = 90;

    /// <summary>
    /// The bound rect.
    /// </summary>
    private PPlLBRect _boundRect;

    /// <summary>
    /// The destroy group sound.
    /// </summary>
    public AudioClip destroyGroupClip;

    /// <summary>
    /// The hurry sound.
    /// </summary>
    public AudioClip hurryClip;

    /// <summary>
    /// The launch sound.
    /// </summary>
    public AudioClip launchClip;

    /// <summary>
    /// The lose sound.
    /// </summary>
    public AudioClip loseClip;

    /// <summary>
    /// The single bubble goes down sound.
    /// </summary>
    public AudioClip newRootSoloClip;

    /// <summary>
    /// The no sound.
    /// </summary>
    public AudioClip nohClip;

    /// <summary>
    /// The rebound sound.
    /// </summary>
    public AudioClip reboundClip;

    /// <summary>
    /// The stick sound.
    /// </summary>
    public AudioClip stickClip;

    /// <summary>
    /// Sprites for types Color1 through Color8 in order, returned by getBubbleSprite when a bubble
    /// is created.
    /// </summary>
    public Sprite _bubble_1;
    public Sprite _bubble_2;
    public Sprite _bubble_3;
    public Sprite _bubble_4;
    public Sprite _bubble_5;
    public Sprite _bubble_6;
    public Sprite _bubble_7;
    public Sprite _bubble_8;

    /// <summary>
    /// Unit direction of the flying shot, set from the angle in StartFire; IsFinalParkingIndex
    /// negates the x part on a side-wall bounce and Update stores the result back each frame.
    /// </summary>
    private float _dx;
    private float _dy;
    /// <summary>
    /// Per-cell visited flags reused by GetChain and GetUnlinked; each search clears the whole
    /// array first, so the two may run one after another but not interleaved.
    /// </summary>
    private bool[,] _visited;
    /// <summary>
    /// The running score tween, kept so DoScoreAni can kill it before starting a new one.
    /// </summary>
    private Tweener scoreTweener;
    /// <summary>
    /// Score of the current game; loseCallback resets it to zero after copying it to the game-over
    /// label.
    /// </summary>
    private int score;
    /// <summary>
    /// ChainRemoval launches popped bubbles at an angle and speed, UnlinkRemoval releases them from
    /// rest (see RemoveBubbles).
    /// </summary>
    private enum RemoveType { ChainRemoval, UnlinkRemoval }
    bool isOnClickUI = true;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        JALLERO.Stero.SteroController.SetOrthographicSize(420);
        // Cache the grid.
        _grid = GetComponent<PPLBubbleGrid>();

        // Initialize the visit list.
        _visited = new bool[PPLConstantData.rows, PPLConstantData.cols];

        // Put the cannon to the navigation.
        cannon.transform.position = GetShooterPosition();

        // Load the levels.
        LoadNextLevel(true);
        PPLSingleton<PPLAudioManager>.Instance.SetVolume(iAction.sound_music, iAction.sound_sound);
        iAction.SetTitleAndValue3("最高分:", PPLConstantData.HighestScore.ToString(),2);
        // Start does not set gameStart itself; OnClickStart schedules GameStart half a second
        // later, so input is ignored for the first 0.5 seconds.
        OnClickStart();
    }
    /// <summary>
    /// Loads the next level.
    /// </summary>
    /// <param name="isNext">If set to <c>true</c> is next.</param>
    public void LoadNextLevel(bool isNext = true)
    {
        // When isNext is true the level counter is advanced, but the board below is filled from a
        // level picked at random among the loaded ones, so the counter does not choose it here.
        if (isNext)
        {
            PPLSingleton<PPLLevels>.Instance.current++;
        }

        // Old shooter and preview objects are destroyed so LoadShooterBubble at the end builds
        // fresh ones; the grid is reset separately below.
        if (_next != null)
        {
            Destroy(_next.gameObject);
            _next = null;
        }    

        if (_shooter != null)
        {
            Destroy(_shooter.gameObject);
            _shooter = null;
        }

        _newRoot = 0;

        // Play area size from the hex layout: with the default 8 columns, 15 rows and radius 27,
        // width = 8 * 54 = 432 and height = sqrt(3) * 14 * 27 + 54 ≈ 708.7, since each row after
        // the first sits sqrt(3) * radius below the previous one.
        var width = PPLConstantData.cols * PPLConstantData.radius * 2;
        var height = Mathf.Sqrt(3) * (PPLConstantData.rows - 1) * PPLConstantData.radius + 2 * PPLConstantData.radius;

        // The rectangle is centered on the origin, e.g. left -216, bottom ≈ -354.4, top ≈ 354.4;
        // ParkBubble later lowers top as the compressor moves down.
        _boundRect = new PPlLBRect(-width / 2, -height / 2, width, height);

        // The compressor starts at the top edge with level 0; each level it descends takes one row
        // away from the usable rows.
        compressor.transform.position = new Vector3(0, _boundRect.top, -1);
        _compressorLevel = 0;

        PPLSingleton<PPLLevels>.Instance.Load();
        // Range with int arguments excludes the upper bound, so index runs from 0 to Count - 1.
        int index = UnityEngine.Random.Range(0, PPLSingleton<PPLLevels>.Instance.Count);
        PPLLevelData level =
            PPLSingleton<PPLLevels>.Instance.GetLevel(index);
        _grid.Reset();


        // A null level leaves the grid empty after Reset, and LoadShooterBubble then creates no
        // shooter because the grid count is zero.
        if (level != null)
        {
            for (var row = 0; row < PPLConstantData.rows; row++)
            {
                for (var col = 0; col < PPLConstantData.cols; col++)
                {
                    // '-' marks an empty cell; every other char becomes a bubble.
                    var lev = level.data[row, col];
                    if (lev == '-')
                    {
                        continue;
                    }
                    PPLBubble.Type type;
                        // On the Dev2D device with the Red or Blue setting, the level is reduced
                        // to two types: '0' to '3' give Color3, '4' to '7' give Color4, and any
                        // other char gives None, which GetOneBubbleAtPosition replaces with a
                        // random type among those already placed. Other settings map each char
                        // through PPLBubble.CharToType.
                        if (JALLERO.Stero.SteroController.deviceType == BVConfig.DeviceType.Dev2D)
                        {
                            if (JALLERO.Stero.SteroController.steroType == BVConfig.SteroType.Red)
                            {
                                if (lev >= '0' && lev <= '7')
                                {
                                    if(lev == '0' || lev == '1' || lev == '2' || lev == '3')
                                    {
                                        type = PPLBubble.Type.Color3;
                                    }
                                    else
                                    {
                                        type = PPLBubble.Type.Color4;
                                    }

                                }
                                else
                                {
                                    type = PPLBubble.Type.None;
                                }
                            }
                            else if (JALLERO.Stero.SteroController.steroType == BVConfig.SteroType.Blue)
                            {
                                if (lev >= '0' && lev <= '7')
                                {
                                    if (lev == '0' || lev == '1' || lev == '2' || lev == '3')
                                    {
                                        type = PPLBubble.Type.Color3;
                                    }
                                    else
                                    {
                                        type = PPLBubble.Type.Color4;
                                    }
                                }
                                else
                                {
                                    type = PPLBubble.Type.None;
                                }
                            }
                            else
                            {
                                type = PPLBubble.CharToType(lev);
                            }
                        }
                        else
                        {
                            type = PPLBubble.CharToType(lev);
                        }
                   
                    
                    // Each bubble is created at its cell's world position, computed against
                    // _boundRect at z -1, and stored in that grid cell.
                    var bubble = GetOneBubbleAtPosition(PPLMisc.IndexToPosition(_boundRect, new PPLIndex(row, col), -1), type);
                    _grid.Set(row, col, bubble);
                }
            }
        }
        // Called last so the first shooter and preview take their types from the bubbles just
        // placed.
        LoadShooterBubble();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves or responds until GameStart has run; after a loss this also freezes any
        // shot in flight.
        if (!gameStart)
        {
            return;
        }
        // Clicks over UI elements are ignored, so pressing a button does not aim or fire.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // Aiming only happens between shots: press aims, hold re-aims, release fires, and the
        // else-if chain lets one frame handle at most one of the three.
        if (!_fired)
        {
            if (Input.GetMouseButtonDown(0))
            {
                var b = new PPLFinger(); ;
                b.x = Input.mousePosition.x;
                b.y = Input.mousePosition.y;
                HandleTouchBegan(b);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                var b = new PPLFinger();
                b.x = Input.mousePosition.x;
                b.y = Input.mousePosition.y;
                HandleTouchEnded(b);
            }
            else if (Input.GetMouseButton(0))
            {
                var b = new PPLFinger(); ;
                b.x = Input.mousePosition.x;
                b.y = Input.mousePosition.y;
                HandleTouchMoved(b);
            }
        }

        // The fired check is repeated rather than an else, so a shot released this frame takes its
        // first step in the same frame.
        if (_fired)
        {
            var position = _shooter.transform.position;
            var x = position.x;
            var y = position.y;
            var controlPointState = IsFinalParkingIndex(
                PPLConstantData.bubbleSpeed,
                collisionEpsilon,
                x, y,
                _dx, _dy, true);

            // The step result carries the possibly flipped direction and the clamped or backed-off
            // position into the fields for the next frame.
            _dx = controlPointState.dx;
            _dy = controlPointState.dy;
            x = controlPointState.x;
            y = controlPointState.y;

            // A final state parks at the computed point; otherwise the shooter moves there,
            // keeping its z.
            if (controlPointState.final)
            {
                ParkBubble(new Vector3(x, y));
            }
            else
            {
                _shooter.transform.position = new Vector3(x, y, position.z);
            }
            // Checked every frame while a shot is active, including right after parking, so
            // clearing the last bubble or reaching the bottom ends the round at once.
            WinOrLose();
        }
    }

    /// <summary>
    /// Fire the bubble.
    /// </summary>
    private void StartFire()
    {
        // Direction from the clamped angle in degrees, e.g. 90 gives (0, 1) straight up and 45
        // gives about (0.707, 0.707).
        _fired = true;
        _dx = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
        _dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);

        PPLSingleton<PPLAudioManager>.Instance.Play(launchClip);
    }

    /// <summary>
    /// Determines whether this instance is colliding others the specified shooterPosition epsilon.
    /// </summary>
    /// <returns><c>true</c> if this instance is colliding others the specified shooterPosition epsilon; otherwise, <c>false</c>.</returns>
    /// <param name="shooterPosition">Shooter position.</param>
    /// <param name="epsilon">Epsilon.</param>
    private bool IsCollidingOthers(Vector3 shooterPosition, float epsilon)
    {
        // Scans every occupied cell, bottom row first, and stops at the first bubble within the
        // collision distance.
        for (var row = PPLConstantData.rows - 1; row >= 0; row--)
        {
            for (var col = 0; col < PPLConstantData.cols; col++)
            {
                var bubble = _grid.Get(row, col);
                if (bubble == null)
                {
                    continue;
                }

                var bubblePosition = bubble.transform.position;
                if (IsCloseEnough(shooterPosition, bubblePosition, epsilon))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Parks the bubble.
    /// </summary>
    /// <param name="currentPosition">Current position.</param>
    private void ParkBubble(Vector3 currentPosition)
    {
        // Snaps the stop point to its grid cell and that cell's exact center so the parked bubble
        // sits on the lattice.
        var pplIndex = PPLMisc.PositionToIndex(_boundRect, currentPosition);
        var position = PPLMisc.IndexToPosition(_boundRect, pplIndex, -1);

        // An occupied target cell makes the method return without placing, scoring or loading a
        // new shooter.
        if (_grid.Get(pplIndex) != null)
        {
            Debug.Log(string.Format("索引 ({0}, {1}) 为null，从({2}, {3}) 获取.", pplIndex.row, pplIndex.col, currentPosition.x, currentPosition.y));
            return;
        }

        // A cell at or past the last usable row, counting rows taken by the compressor, ends the
        // game, e.g. row 13 with compressor level 2 gives 15 >= 15.
        if (pplIndex.row + _compressorLevel >= PPLConstantData.rows)
        {
            // Failed.
            loseCallback();
            return;
        }

        var transform = _shooter.transform;
        transform.position = position;

        // The shooter object itself becomes the grid bubble; LoadShooterBubble below creates a new
        // one for the next shot.
        _grid.Set(pplIndex, _shooter);

        // Chain first, then unlink: popping the group can cut other bubbles off from row 0, and
        // GetChain reads _shooter.type, which is still the parked bubble here.
        var chainCount = OnChain(pplIndex);
        var unlinkCount = OnUnlink(pplIndex);

        // Only a popped group scores: 10 per group bubble and 20 per dropped one, e.g. a group of
        // 4 freeing 2 gives 40 + 40 = 80.
        if (chainCount >= 3)
        {
            SetScoreText(chainCount * 10 + unlinkCount * 20);
        }
        // With timeBeforeNewRoot 3 the counter goes 1, 2, 3, 4, and only at 4 does the branch run,
        // so the board drops one row every fourth parked shot and the counter restarts at 0.
        _newRoot += 1;
        if (_newRoot != timeBeforeNewRoot - 1 && _newRoot > timeBeforeNewRoot)
        {

            _newRoot = 0;
            PPLSingleton<PPLAudioManager>.Instance.Play(newRootSoloClip);

            // One row pitch, sqrt(3) * 27 ≈ 46.8 with the default radius; the compressor, the top
            // edge of the rectangle and the grid are all moved by it so collisions and parking
            // stay in step.
            var shiftY = Mathf.Sqrt(3) * PPLConstantData.radius;
            compressor.transform.MoveBy(0, -shiftY, 0);

            _compressorLevel += 1;
            _boundRect.top -= shiftY;
            _grid.Recalculate(_boundRect);
        }

        // Also clears _fired, which hands input back to aiming.
        LoadShooterBubble();
    }

    /// <summary>
    /// Removes the bubbles.
    /// </summary>
    /// <param name="bubbles">Bubbles.</param>
    private void RemoveBubbles(List<PPLIndex> bubbles, RemoveType type)
    {
        // Each bubble gets a fall effect and is removed from the grid in the same pass; the game
        // object is not destroyed here.
        for (var i = 0; i < bubbles.Count; i++)
        {
            var pplIndex = bubbles[i];
            var bubble = _grid.Get(pplIndex);

            // Cut-off bubbles start with angle 0 and velocity 0 under gravity 1500, with
            // lowerLimit set to the board's bottom edge.
            if (type == RemoveType.UnlinkRemoval)
            {
                var fr = bubble.gameObject.AddComponent<PPLFallEffect>();
                fr.gravity = 1500;
                fr.initialAngle = 0;
                fr.initialVelocity = 0;
                fr.lowerLimit = _boundRect.bottom;
            }
            else
            {
                var fr = bubble.gameObject.AddComponent<PPLFallEffect>();
                fr.gravity = 1500;
                // Popped bubbles start at 15 degrees for the first, 165 for the last and a random
                // angle from 15 to 175 for the rest, each with a random speed from 100 to 200.
                if (i == 0)
                {
                    fr.initialAngle = 15;
                }
                else if (i == bubbles.Count - 1)
                {
                    fr.initialAngle = 165;
                }
                else
                {
                    fr.initialAngle = UnityEngine.Random.Range(15f, 175f);
                }

                fr.initialVelocity = UnityEngine.Random.Range(100f, 200f);
                fr.lowerLimit = _boundRect.bottom;
            }

            _grid.Remove(pplIndex);
        }
    }

    /// <summary>
    /// Does the score ani.
    /// </summary>
    void DoScoreAni()
    {
        // Killing the running tween first keeps two tweens from moving the label at once.
        if (scoreTweener != null)
        {
            scoreTweener.Kill();
            scoreTweener = null;
        }

        scoreText.gameObject.SetActive(true);
        // The label rises to local y 100 over 0.5 seconds, then is put back at the anchor origin
        // and hidden.
        scoreTweener = scoreText.transform.DOLocalMoveY(100, 0.5f)
            .SetEase(Ease.OutCubic)
            .OnComplete(() =>
            {
                scoreText.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                scoreText.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Sets the score text.
    /// </summary>
    /// <param name="addScore">Add score.</param>
    void SetScoreText(int addScore)
    {
        // The stored best is raised whenever the running total passes it, so HighestScore is
        // written to PlayerPrefs during play, not only at game over.
        scoreText.text = "+" + addScore + "分";
        DoScoreAni();
        score += addScore;
        if (score > PPLConstantData.HighestScore)
        {
            PPLConstantData.HighestScore = score;
        }
        highText.text = PPLConstantData.HighestScore + "分";
        iAction.SetScoreText(score.ToString());
        iAction.SetTitleAndValue3("最高分:", PPLConstantData.HighestScore.ToString(),2);
    }

    /// <summary>
    /// Gets the chain.
    /// </summary>
    /// <returns>The chain.</returns>
    /// <param name="startPplIndex">Start ppl index.</param>
    private List<PPLIndex> GetChain(PPLIndex startPplIndex)
    {
        // Matches against the shooter's type, so this must run before LoadShooterBubble replaces
        // _shooter; the start cell is included whatever its type.
        var type = _shooter.type;
        var bubbles = new List<PPLIndex>();

        ClearVisitedList();
        // Breadth-first search over same-type neighbours; cells are marked visited when queued so
        // none is added twice.
        var queue = new List<PPLIndex>();
        queue.Add(startPplIndex);
        _visited[startPplIndex.row, startPplIndex.col] = true;

        while (queue.Count != 0)
        {
            var cell = queue[0];
            queue.RemoveAt(0);

            bubbles.Add(cell);

            // InNewChain filters out cells outside the grid, already visited, empty, or of another
            // type.
            foreach (var next in PPLMisc.GetNeighbours(cell))
            {
                if (InNewChain(next, type))
                {
                    queue.Add(next);
                    _visited[next.row, next.col] = true;
                }
            }
        }

        return bubbles;
    }

    /// <summary>
    /// Clears the visited list.
    /// </summary>
    private void ClearVisitedList()
    {
        for (var row = 0; row < PPLConstantData.rows; ++row)
        {
            for (var col = 0; col < PPLConstantData.cols; ++col)
            {
                _visited[row, col] = false;
            }
        }
    }

    /// <summary>
    /// Gets the unlinked.
    /// </summary>
    /// <returns>The unlinked.</returns>
    private List<PPLIndex> GetUnlinked()
    {
        // Floods from every occupied cell in row 0; anything occupied but not reached is hanging
        // free and is returned.
        var queue = new List<PPLIndex>();
        ClearVisitedList();

        for (var col = 0; col < PPLConstantData.cols; ++col)
        {
            if (_grid.Get(0, col) != null)
            {
                queue.Add(new PPLIndex(0, col));
                _visited[0, col] = true;
            }
        }

        while (queue.Count != 0)
        {
            var cell = queue[0];
            queue.RemoveAt(0);

            foreach (var next in PPLMisc.GetNeighbours(cell))
            {
                // Out-of-grid neighbours are skipped before _visited is indexed.
                if (!IsIndexValid(next))
                {
                    continue;
                }

                if (_visited[next.row, next.col])
                {
                    continue;
                }

                if (_grid.Get(next) != null)
                {
                    queue.Add(next);
                    _visited[next.row, next.col] = true;
                }
            }
        }

        // Collected in row-major order, top row first.
        var bubbles = new List<PPLIndex>();
        for (var row = 0; row < PPLConstantData.rows; ++row)
        {
            for (var col = 0; col < PPLConstantData.cols; ++col)
            {
                if (_grid.Get(row, col) != null && !_visited[row, col])
                {
                    bubbles.Add(new PPLIndex(row, col));
                }
            }
        }

        return bubbles;
    }

    private bool IsIndexValid(PPLIndex pplIndex)
    {
        // Bounds of the full grid, rows 0 to 14 and cols 0 to 7 with the defaults.
        return pplIndex.row >= 0
            && pplIndex.row < PPLConstantData.rows
            && pplIndex.col >= 0
            && pplIndex.col < PPLConstantData.cols;
    }

    /// <summary>
    /// Determines whether the index is in the new chain.
    /// </summary>
    /// <returns><c>true</c> if is in the new chain the specified next type; otherwise, <c>false</c>.</returns>
    /// <param name="next">Next.</param>
    /// <param name="type">Type.</param>
    private bool InNewChain(PPLIndex next, PPLBubble.Type type)
    {
        if (IsIndexValid(next))
        {
            if (!_visited[next.row, next.col])
            {
                if (_grid.Get(next) != null)
                {
                    var bubble = _grid.Get(next);
                    // None never matches, so a None-typed shooter forms no chain beyond its own
                    // cell.
                    if (type != PPLBubble.Type.None && bubble.type == type)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the shooter position.
    /// </summary>
    /// <returns>The shooter position.</returns>
    private Vector3 GetShooterPosition()
    {
        // Same height as the play area in LoadNextLevel; the shooter sits one radius plus 5 below
        // the bottom edge, e.g. y ≈ -354.4 - 27 - 5 ≈ -386.4, and Start puts the cannon there too.
        var height = Mathf.Sqrt(3) * (PPLConstantData.rows - 1) * PPLConstantData.radius + 2 * PPLConstantData.radius;
        return new Vector3(0, -height / 2 - PPLConstantData.radius - 5, -1);
    }

    /// <summary>
    /// Gets the next position.
    /// </summary>
    /// <returns>The next position.</returns>
    private Vector3 GetNextPosition()
    {
        var position = GetShooterPosition();
        // The preview sits 2.6 bubble widths to the left (140.4 with radius 27) and half a radius
        // lower.
        position.x -= PPLConstantData.radius * 2 * 2.6f;
        position.y -= PPLConstantData.radius * 0.5f;
        return position;
    }

    /// <summary>
    /// Loads the shooter.
    /// </summary>
    public void LoadShooterBubble()
    {
        // With an empty grid no shooter is created and _shooter is left as it was.
        if (_grid.Count > 0)
        {
            if (_next == null)
            {
                // On the first call no preview exists yet, so one is made to pass its type on.
                _next = GetOneBubbleAtPosition(GetNextPosition());
                _next.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }

            // The starting position.
            _shooter = GetOneBubbleAtPosition(GetShooterPosition(), _next.type);
            // The shooter takes the preview's type, then the preview is replaced by a new random
            // one at 0.8 scale, so the previewed type is the one loaded next.
            Destroy(_next.gameObject);
            _next = GetOneBubbleAtPosition(GetNextPosition());
            _next.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }

        // Set the status.
        _fired = false;
    }

    /// <summary>
    /// Gets the one bubble at position.
    /// </summary>
    /// <returns>The one bubble at position.</returns>
    /// <param name="position">Position.</param>
    /// <param name="type">Type.</param>
    private PPLBubble GetOneBubbleAtPosition(Vector3 position, PPLBubble.Type type = PPLBubble.Type.None)
    {
        // Clones the ball prefab; None asks the grid for a random type among those on the board.
        GameObject bubbleGameObject = (GameObject)Instantiate(ball, position, Quaternion.identity);
        if (type == PPLBubble.Type.None)
        {
            type = PPLBubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
        }
        SpriteRenderer s = bubbleGameObject.GetComponent<SpriteRenderer>();
        // The sprite's name also becomes the object's name.
        s.sprite = getBubbleSprite(type);
        bubbleGameObject.name = s.sprite.name;
        PPLBubble bubble = bubbleGameObject.GetComponent<PPLBubble>();

        bubble.type = type;

        // The side set below depends on device and setting: under Dev2D with Red or Blue, Color3
        // gets Left and Color2 gets Right; in every other case BVController.GenerateSteroSide
        // supplies it.
        var ste = BVController.Create2D(bubbleGameObject);


        ste.steroOffset = -(BVController.checkData.disPix+15);
        if (JALLERO.Stero.SteroController.deviceType == BVConfig.DeviceType.Dev2D)
        {
            if (JALLERO.Stero.SteroController.steroType == BVConfig.SteroType.Red)
            {
                if(bubble.type == PPLBubble.Type.Color3)
                {
                    ste.steroSideSimul = JALLERO.Stero.SteroSide.Left;
                }
                if (bubble.type == PPLBubble.Type.Color2)
                {
                    ste.steroSideSimul = JALLERO.Stero.SteroSide.Right;
                }
            }
            else if (JALLERO.Stero.SteroController.steroType == BVConfig.SteroType.Blue)
            {
                if (bubble.type == PPLBubble.Type.Color3)
                {
                    ste.steroSideSimul = JALLERO.Stero.SteroSide.Left;
                }
                if (bubble.type == PPLBubble.Type.Color2)
                {
                    ste.steroSideSimul = JALLERO.Stero.SteroSide.Right;
                }
            }
            else
            {
                ste.steroSideSimul = BVController.GenerateSteroSide();
            }
        }
        else
        {
            ste.steroSideSimul = BVController.GenerateSteroSide();
        }
        BVController.SetTreatDataOne(ste);

        return bubble;
    }

    /// <summary>
    /// Determines whether the shooter can be parked on position.
    /// </summary>
    /// <returns><c>true</c> if is final parking index the specified speed epsilon x y dx dy playSound; otherwise, <c>false</c>.</returns>
    /// <param name="speed">Speed.</param>
    /// <param name="epsilon">Epsilon.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="dx">Dx.</param>
    /// <param name="dy">Dy.</param>
    /// <param name="playSound">If set to <c>true</c> play sound.</param>
    private PPLParkingStateInfo IsFinalParkingIndex(float speed, float epsilon, float x, float y, float dx, float dy, bool playSound = false)
    {
        var final = false;

        // sx and sy keep the frame's start point, which bounds the backing-off loop below.
        var sx = x;
        var sy = y;

        // Step length is speed * 50 * deltaTime, e.g. 20 * 50 / 60 ≈ 16.7 units at 60 frames per
        // second.
        x = x + dx * speed * UnityEngine.Time.deltaTime * 50f;
        y = y + dy * speed * UnityEngine.Time.deltaTime * 50f;

        //// if the shooter hits the left or the right walls, bounce the shooter back
        if (x < _boundRect.left + PPLConstantData.radius)
        {
            // Hitting a side wall clamps the center one radius inside and reverses dx while dy is
            // unchanged, so the shot reflects.
            x = _boundRect.left + PPLConstantData.radius;
            dx *= -1;

            if (playSound)
            {
                PPLSingleton<PPLAudioManager>.Instance.Play(reboundClip);
            }
        }

        if (x > _boundRect.right - PPLConstantData.radius)
        {
            x = _boundRect.right - PPLConstantData.radius;
            dx *= -1;

            if (playSound)
            {
                PPLSingleton<PPLAudioManager>.Instance.Play(reboundClip);
            }
        }

        if (y > _boundRect.top - PPLConstantData.radius)
        {
            // Reaching the top edge less one radius stops the shot, and collision is then not
            // tested.
            y = _boundRect.top - PPLConstantData.radius;
            final = true;
        }

        if (!final && IsCollidingOthers(new Vector3(x, y), epsilon))
        {
            final = true;
        }

        if (final)
        {
            // Failed. What a poor man...
            var pplIndex = PPLMisc.PositionToIndex(_boundRect, new Vector3(x, y));
            // A stop whose row plus compressor level equals the row count loses at once;
            // ParkBubble handles the wider >= case.
            if (pplIndex.row + _compressorLevel == PPLConstantData.rows)
            {
                loseCallback();
                return new PPLParkingStateInfo(final, x, y, dx, dy);
            }
            // If the stop point lies in an occupied cell, the shot backs off along its path in
            // steps of twice the direction until clear of other bubbles or back at the frame's
            // start, then snaps to that cell's center.
            if (_grid.Get(pplIndex) != null)
            {
                while (!UnityEngine.Mathf.Approximately(x, sx) || !UnityEngine.Mathf.Approximately(y, sy))
                {
                    // find a suitable position to park...
                    x -= dx * 2;
                    y -= dy * 2;
                    if (!IsCollidingOthers(new Vector3(x, y), epsilon))
                    {
                        break;
                    }
                }

                // get the next position.
                pplIndex = PPLMisc.PositionToIndex(_boundRect, new Vector3(x, y));
                var position = PPLMisc.IndexToPosition(_boundRect, pplIndex, -1);
                x = position.x;
                y = position.y;
            }
        }

        return new PPLParkingStateInfo(final, x, y, dx, dy);
    }

    /// <summary>
    /// 检测是否与其他气泡碰撞
    /// </summary>
    /// <returns><c>true</c> if this instance is close enough the specified pos1 pos2 collisionEpsilon; otherwise, <c>false</c>.</returns>
    /// <param name="pos1">Position1.</param>
    /// <param name="pos2">Position2.</param>
    /// <param name="collisionEpsilon">Collision epsilon.</param>
    private bool IsCloseEnough(Vector3 pos1, Vector3 pos2, float collisionEpsilon)
    {
        var dx = pos1.x - pos2.x;
        var dy = pos1.y - pos2.y;

        // Squared distances avoid a square root: centers collide within 2 * radius * epsilon, 2 *
        // 27 * 0.82 ≈ 44.3 units with the defaults, closer than the 54 at which bubbles touch.
        return (dx * dx + dy * dy) <= ((2 * PPLConstantData.radius * collisionEpsilon) * (2 * PPLConstantData.radius * collisionEpsilon));
    }

    #region Handling the Clicks.

    /// <summary>
    /// 触摸开始事件
    /// </summary>
    /// <param name="f">F.</param>
    public void HandleTouchBegan(PPLFinger f)
    {
        // Pressing aims immediately, the same as a drag.
        this.HandleTouchMoved(f);
    }

    /// <summary>
    /// 拖拽效果
    /// </summary>
    /// <param name="f">F.</param>
    public void HandleTouchMoved(PPLFinger f)
    {
        // The pointer is converted to world space with BVController.CurrentCamera, and aim updates
        // only when it is at or above the shooter.
        var location = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(f.x, f.y));
        var shooterPosition = GetShooterPosition();
        // keep the pointer below...
        if (location.y >= shooterPosition.y)
        {
            // Atan2 gives the angle from the shooter to the pointer in degrees, 90 straight up; it
            // is clamped to shootingMinAngle through 180 - shootingMinAngle (15 to 165), and the
            // cannon, pointing up at rotation 0, turns by angle - 90.
            _shootingAngle = Mathf.Rad2Deg * Mathf.Atan2(location.y - shooterPosition.y, location.x - shooterPosition.x);

            //角度区间
            _shootingAngle = UnityEngine.Mathf.Clamp(_shootingAngle, (0 + PPLConstantData.shootingMinAngle), (180 - PPLConstantData.shootingMinAngle));
            cannon.transform.rotation = Quaternion.Euler(0, 0, _shootingAngle - 90);
        }
    }

    public void HandleTouchCanceled(PPLFinger f)
    {
    }

    /// <summary>
    /// 触摸结束事件
    /// </summary>
    /// <param name="f">F.</param>
    public void HandleTouchEnded(PPLFinger f)
    {
        // Release fires along the last aimed angle; Update only calls this while no shot is
        // flying.
        StartFire();
    }

    #endregion Handling the Clicks.

    /// <summary>
    /// On the bubble chained...
    /// </summary>
    /// <param name="pplIndex">Ppl index.</param>
    private int OnChain(PPLIndex pplIndex)
    {
        // A group of three or more, counting the parked bubble, is removed; smaller groups stay,
        // and the count is returned either way so ParkBubble can decide on scoring.
        var bubbles = GetChain(pplIndex);
        if (bubbles.Count >= 3)
        {
            RemoveBubbles(bubbles, RemoveType.ChainRemoval);
            PPLSingleton<PPLAudioManager>.Instance.Play(destroyGroupClip);
        }
        else
        {
            PPLSingleton<PPLAudioManager>.Instance.Play(stickClip);
        }
        return bubbles.Count;
    }
    /// <summary>
    /// On the bubble unlinked...
    /// </summary>
    /// <param name="pplIndex">Ppl index.</param>
    private int OnUnlink(PPLIndex pplIndex)
    {
        // Runs after every park, dropping each bubble no longer linked to row 0.
        var bubbles = GetUnlinked();
        RemoveBubbles(bubbles, RemoveType.UnlinkRemoval);
        return bubbles.Count;
    }

    /// <summary>
    /// Wins or the lose.
    /// </summary>
    private void WinOrLose()
    {
        // An empty grid wins and at once loads a new random level, with the score kept.
        if (_grid.Count == 0)
        {
            // Win.
            winCallback();
            return;
        }

        // MaxRow plus the compressor's rows reaching the row count loses.
        if (_grid.MaxRow + _compressorLevel >= PPLConstantData.rows)
        {
            // Lose.
            loseCallback();
            return;
        }
    }

    /// <summary>
    /// Wins the callback.
    /// </summary>
    private void winCallback()
    {
        Debug.Log("赢了，自动下一关...");
        LoadNextLevel(true);
    }

    /// <summary>
    /// Loses the callback.
    /// </summary>
    private void loseCallback()
    {
        // Repeated losses from Update, ParkBubble or IsFinalParkingIndex are ignored until the
        // game starts again.
        if (!gameStart)
        {
            return;
        }
        Debug.Log("输了...");
        gameStart = false;
        gameOverScoreText.text = score +"分";
        gameOverHighText.text = PPLConstantData.HighestScore + "分";
        score = 0;

        GameOver();
    }

    private void GameOver()
    {
        iAction.OpenGameoverPanel("游戏结束");
    }

    public void OnClickRestart()
    {
        // Invoke finds GameStart by name, so renaming that method breaks restarting; the level
        // reloads without advancing the counter while gameStart is still false.
        Invoke("GameStart", 0.5f);
        LoadNextLevel(false);
        gameOverGameObject.SetActive(false);
    }
    public void OnClickStart()
    {
        // Same 0.5 second delay, without reloading the board.
        Invoke("GameStart", 0.5f);
    }

    void GameStart()
    {
        // Also restarts BVController's timer.
        gameStart = true;
        BVController.StartTime();
    }
    /// <summary>
    /// 气泡判断
    /// </summary>
    /// <returns>The bubble sprite.</returns>
    /// <param name="type">Type.</param>
    Sprite getBubbleSprite(PPLBubble.Type type)
    {
        // None or any other value yields a null sprite.
        switch (type)
        {
            case PPLBubble.Type.Color1:
                return _bubble_1;
            case PPLBubble.Type.Color2:
                return _bubble_2;
            case PPLBubble.Type.Color3:
                return _bubble_3;
            case PPLBubble.Type.Color4:
                return _bubble_4;
            case PPLBubble.Type.Color5:
                return _bubble_5;
            case PPLBubble.Type.Color6:
                return _bubble_6;
            case PPLBubble.Type.Color7:
                return _bubble_7;
            case PPLBubble.Type.Color8:
                return _bubble_8;
            default:
                return null;
        }
    }
}
