/*
 * Holds the bomb grid's state and rules: the cell array, the sprites for counts 0–8 and 红旗, and
 * the game-over flag. IsOpenElement reads the number a cell shows and compares it with the 红旗
 * sprites around it. It then either opens the neighbours through ShowZhouBian and FloodCover or
 * pulses them. Each newly revealed cell raises gameControl.curScore. ShowZhouBian ends the game
 * through ShowAllBomb and GameOver when it meets a bomb, or when IsGameWin reports that nothing is
 * left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FENLETRA.YHB_Mono;
using DG.Tweening;

public class Saolei_GameManager : SingletonBase<Saolei_GameManager>{

    //行数
    public const int rowCount = 20;
    //列数
    public const int columnCount = 30;

    //格子预制体
    public GameObject gridPrefab;
    //格子显示的图片
    public Sprite[] gridSprites;
    public Sprite gridBomb;

    //当前的图元数组
    public Saolei_Element[,] elementArray;

    //判断游戏有没有结束
    public bool isGameOver = false;
    public Saolei_GameControl gameControl;

	// Use this for initialization
	void Start () {
        elementArray = new Saolei_Element[columnCount, rowCount];
        //加载资源
        gridPrefab = Resources.Load<GameObject>("Grid");
        gridBomb = Resources.Load<Sprite>("Textures/炸弹");
        // The index equals a neighbour bomb count, so gridSprites[BombCount(...)] picks the face
        // for 0–8; index 9, the 红旗 sprite, is never returned by BombCount.
        gridSprites = new Sprite[10];
        gridSprites[0] = Resources.Load<Sprite>("Textures/b");
        gridSprites[1] = Resources.Load<Sprite>("Textures/1");
        gridSprites[2] = Resources.Load<Sprite>("Textures/2");
        gridSprites[3] = Resources.Load<Sprite>("Textures/3");
        gridSprites[4] = Resources.Load<Sprite>("Textures/4");
        gridSprites[5] = Resources.Load<Sprite>("Textures/5");
        gridSprites[6] = Resources.Load<Sprite>("Textures/6");
        gridSprites[7] = Resources.Load<Sprite>("Textures/7");
        gridSprites[8] = Resources.Load<Sprite>("Textures/8");
        gridSprites[9] = Resources.Load<Sprite>("Textures/红旗");
	}

    #region BtnFuncitons
    //场景的加载
    public void OnLoadSceneClick(int sceneID = 0)
    {
        if(sceneID == 1)
        {
            // Only loading scene 1 clears isGameOver; loading any other scene leaves it unchanged.
            isGameOver = false;
        }
        SceneManager.LoadScene(sceneID);
    }

    //游戏结束
    public void GameOver(bool isWin = true)
    {
        // Shows the result panel, passes it the outcome and plays the matching clip. isGameOver
        // then stays true until OnLoadSceneClick(1).
        isGameOver = true;
        gameControl.floatWin.gameObject.SetActive(true);
        gameControl.floatWin.SetState(isWin);
        if(isWin)
        {
            gameControl.audio.PlayOneShot(gameControl.winA);
        }
        else
        {
            gameControl.audio.PlayOneShot(gameControl.loseA);
        }
    }
    #endregion
    //显示所有的雷
    public void ShowAllBomb()
    {
        // Starts from all 600 cells and subtracts one per bomb, leaving the non-bomb count; with
        // 100 bombs that is 500. Each bomb is redrawn with gridBomb in the same pass.
        gameControl.totalScore = elementArray.Length;

        foreach (Saolei_Element ele in elementArray)
        {
            if(ele.isBomb)
            {
                ele.ThisSpriteRenderer.sprite = gridBomb;
                --gameControl.totalScore;
            }
        }
    }


    /// <summary>
    /// 洪水左右周边消除
    /// </summary>
    public void FloodCover(int rowIndex, int columnIndex, bool[,] visites)
    {
        // Off-grid and already visited cells return at once, and the visited array of the same
        // [30,20] shape stops the recursion from looping. Each reached cell gets the sprite for
        // its neighbour count.
        if(rowIndex >= 0 && columnIndex >= 0 && rowIndex < columnCount && columnIndex < rowCount)
        {
            if(visites[rowIndex,columnIndex])
            {
                return;
            }
            else
            {
                visites[rowIndex, columnIndex] = true;
            }

            // Only a real change is scored, so a cell that already shows its number sprite, such
            // as one ShowZhouBian just set, is not counted twice.
            if(elementArray[rowIndex, columnIndex].ThisSpriteRenderer.sprite != gridSprites[BombCount(rowIndex,columnIndex)])
            {
                gameControl.curScore++;
                BVController.UI.SetScoreText(gameControl.curScore.ToString());
            }

            elementArray[rowIndex, columnIndex].ThisSpriteRenderer.sprite
                = gridSprites[BombCount(rowIndex,columnIndex)];


            // A numbered cell is the edge of the fill: it is shown, but nothing spreads from it.
            // Only a count of 0 continues to the four orthogonal neighbours.
            if(BombCount(rowIndex,columnIndex) > 0)
            {
                return;
            }


            FloodCover(rowIndex - 1, columnIndex, visites);
            FloodCover(rowIndex + 1, columnIndex, visites);
            FloodCover(rowIndex, columnIndex - 1, visites);
            FloodCover(rowIndex, columnIndex + 1, visites);
        }

    }

    /// <summary>
    /// Returns the number the cell shows: 0 for b, and -1 for a non-numeric sprite or an off-grid
    /// cell. For n &gt; 0, at least n 红旗 sprites in the 3×3 window open the neighbours; otherwise
    /// the unopened neighbours pulse. For example, a 2 with one 红旗 beside it pulses, and a 2 with
    /// two opens.
    /// </summary>
    public int IsOpenElement(int rowIndex, int columnIndex)
    {
        int intOpen = IsSpace(rowIndex, columnIndex);
        if (intOpen > 0)
        {
            int bombCount = GetHongQiCount(rowIndex, columnIndex);
            Debug.Log(string.Format("intOpen:{0}, bombCount:{1}", intOpen, bombCount));
            if (bombCount >= intOpen)
            {
                ShowZhouBian(rowIndex, columnIndex);
                return intOpen;
            }
            else
            {
                for (int i = rowIndex-1; i <= rowIndex+1; i++)
                {
                    for (int j = columnIndex-1; j <= columnIndex+1; j++)
                    {
                        // Only in-range cells still showing def pulse. The window includes the
                        // centre, which shows a number and so never matches.
                        if(i>=0 && i<elementArray.GetLength(0)
                            && j>=0 && j<elementArray.GetLength(1) 
                            && elementArray[i,j].ThisSpriteRenderer.sprite.name == "def")
                        {
                            PlaySingleScaleAnimation(elementArray[i, j].gameObject);
                        }
                    }
                }
            }
        }

        return intOpen;
    }
    private void PlaySingleScaleAnimation(GameObject target)
    {
        Sequence sequence = DOTween.Sequence();
        // Two 0.2 s steps with OutBack easing: first to scale 0.11, then to 0.123.
        sequence.Append(target.transform.DOScale(new Vector3(0.11f, 0.11f, 0.11f), 0.2f).SetEase(Ease.OutBack));
        sequence.Append(target.transform.DOScale(new Vector3(0.123f, 0.123f, 0.123f), 0.2f).SetEase(Ease.OutBack));
        sequence.Play();
    }
    private void ShowZhouBian(int rowIndex, int columnIndex)
    {
        // Scans the 3×3 window and skips 红旗 cells. An unflagged bomb sets isBomb, but break leaves
        // only the inner loop, so later rows of the window are still processed.
        bool isBomb = false;
        for (int i = rowIndex - 1; i <= rowIndex + 1; i++)
        {
            for (int j = columnIndex - 1; j <= columnIndex + 1; j++)
            {
                if (i >= 0 && i < elementArray.GetLength(0)
                    && j >= 0 && j < elementArray.GetLength(1))
                {
                    if (elementArray[i,j].ThisSpriteRenderer.sprite.name.Equals("红旗"))
                    {
                        continue;
                    }

                    if (IsBomb(i,j))
                    {
                        isBomb = true;
                        break;
                    }

                    // The cell is counted and given its number sprite before FloodCover runs from
                    // it with a fresh visited array. FloodCover then sees it as already shown and
                    // does not score it again, and a blank cell spreads further.
                    if (elementArray[i, j].ThisSpriteRenderer.sprite != gridSprites[BombCount(i, j)])
                    {
                        gameControl.curScore++;
                        elementArray[i, j].ThisSpriteRenderer.sprite
                            = gridSprites[BombCount(i, j)];
                        SingletonBase<Saolei_GameManager>.Instance.FloodCover(i, j, new bool[columnCount, rowCount]);
                        BVController.UI.SetScoreText(SingletonBase<Saolei_GameManager>.Instance.gameControl.curScore.ToString());
                    }
                }
            }
        }

        // A bomb hit reveals every bomb and loses; otherwise the win check runs after the opening.
        if (isBomb)
        {
            SingletonBase<Saolei_GameManager>.Instance.ShowAllBomb();
            SingletonBase<Saolei_GameManager>.Instance.GameOver(false);
        }
        else
        {
            if (SingletonBase<Saolei_GameManager>.Instance.IsGameWin())
            {
                SingletonBase<Saolei_GameManager>.Instance.GameOver(true);
            }
        }
    }

    public bool IsGameWin()
    {
        // The game is won once no non-bomb cell still shows def; bomb cells may stay unopened or
        // carry 红旗.
        foreach (Saolei_Element ele in elementArray)
        {
            if (ele.ThisSpriteRenderer.sprite.name.Equals("def") 
                && !ele.isBomb)
            {
                return false;
            }
        }
        return true;
    }

    public int BombCount(int rowIndex,int columnIndex)
    {
        // Counts bombs among the eight neighbours, not the cell itself. IsBomb returns false off
        // the grid, so a corner cell has three real neighbours and yields 0–3.
        int bombCount = 0;

        //右
        if (IsBomb(rowIndex, columnIndex + 1))
            bombCount++;
        //左
        if (IsBomb(rowIndex, columnIndex - 1))
            bombCount++;
        //上
        if (IsBomb(rowIndex - 1, columnIndex))
            bombCount++;
        //下
        if (IsBomb(rowIndex + 1, columnIndex))
            bombCount++;
        //右上
        if (IsBomb(rowIndex - 1, columnIndex + 1))
            bombCount++;
        //左上
        if (IsBomb(rowIndex - 1, columnIndex - 1))
            bombCount++;
        //右下
        if (IsBomb(rowIndex + 1, columnIndex + 1))
            bombCount++;
        //左下
        if (IsBomb(rowIndex + 1, columnIndex - 1))
            bombCount++;

        return bombCount;
    }
    private int GetHongQiCount(int rowIndex, int columnIndex)
    {
        // Counts 红旗 sprites in the 3×3 window, including the centre, clipped to the grid.
        int num = 0;
        for (int i = rowIndex - 1; i <= rowIndex + 1; i++)
        {
            for (int j = columnIndex - 1; j <= columnIndex + 1; j++)
            {
                if (i >= 0 && i < elementArray.GetLength(0)
                    && j >= 0 && j < elementArray.GetLength(1))
                {
                    if (elementArray[i,j].ThisSpriteRenderer.sprite.name.Equals("红旗"))
                    {
                        num++;
                    }
                }
            }
        }

        return num;

    }
    private int IsSpace(int rowIndex,int columnIndex)
    {
        // A sprite named b gives 0 and a numeric name gives its value. Any other name, such as def
        // or 红旗, gives -1, and so does an off-grid position.
        if(rowIndex >= 0 && columnIndex >= 0 && rowIndex < columnCount && columnIndex < rowCount)
        {
            int intResult = 0;
            string spriteName = elementArray[rowIndex, columnIndex].ThisSpriteRenderer.sprite.name;
            if (spriteName.Equals("b")) {
                //出现数字0,雷或标志红旗返回0
                return intResult;
            }
            else if (int.TryParse(spriteName, out intResult)) {
                //出现的是数字
                return intResult;
            } else {
                //没有打开的方块返回-1
                return -1;
            }
        }
        else
        {
            return -1;
        }
        
    }

    /// <summary>
    /// Off-grid positions count as not a bomb, which lets BombCount probe past the edges without
    /// its own bounds checks.
    /// </summary>
    private bool IsBomb(int rowIndex, int columnIndex)
    {
        //取的格子必须要是合法的
        if (rowIndex >= 0 && columnIndex >= 0
            && rowIndex < columnCount && columnIndex < rowCount)
        {
            return elementArray[rowIndex, columnIndex].isBomb;
        }
        else
        {
            return false;
        }
    }
}
