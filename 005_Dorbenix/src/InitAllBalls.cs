/*
 * Racks the billiard balls in random order. RandomArray picks the order, then initAllBalls
 * instantiates each ball, sets its texture and id, and registers it in GameLayer's static ball
 * groups. A count of 8 or less builds a 15-ball triangle and a higher count builds a 9-ball
 * diamond. In both, the ball with id 8 sits in the middle of the third row.
 */
using System.Collections;
using UnityEngine;

public class InitAllBalls : MonoBehaviour
{
    public GameObject ball;
    public Texture2D[] textures;



    public void initAllBalls(int billiard)
    {
        //随机产生最底下的两行球序号
        int[] indexArray = RandomArray(billiard, 7);
        // True when billiard is 8 or less, which matches RandomArray: it returns 15 entries for
        // such counts and 9 otherwise.
        bool isFifteenBalls = !(billiard - 8 > 0);
        int total = 0;
        if (isFifteenBalls)
        {//15个色子
            textures = new Texture2D[16];

            for (int i = 0; i < 16; i++)
            {
                textures[i] = Resources.Load("snooker" + i.ToString()) as Texture2D;
            }

            // One small random gap, shared by all balls, is added to the 0.5 spacing d.
            float randomNum = Random.Range(0f, 0.003f);
            for (int i = 1; i <= 5; i++)
            {
                for (int j = 1; j <= i; j++)
                {
                    // Row i holds i balls centred on x = 0, and each row is 2d further along z;
                    // for row 3, x is -2d, 0 and 2d.
                    Vector3 pos = new Vector3(-(0.5f + randomNum) * (i - 1) + (j - 1) * (0.5f + randomNum) * 2 , 0.98f, 4.8f + (0.5f + randomNum) * 2 * (i - 1));
                    GameObject ballObj = Instantiate(ball, pos, new Quaternion(1, 0, 0, 1.5707963f));
                    ballObj.transform.parent = this.transform.parent;
                    // total is the number of balls in earlier rows (0, 1, 3, 6, 10), so total + j
                    // - 1 walks the shuffled slots in order, and slot 4 is the middle of row 3.
                    ballObj.transform.GetComponent<Renderer>().material.mainTexture = textures[indexArray[total +j -1] +1];
                    ballObj.GetComponent<BallScript>().ballId = indexArray[total + j - 1] + 1;

                    if(indexArray[total + j - 1] + 1 < 8)
                    {
                        GameLayer.BallGroup_ONE_EIGHT.Add(ballObj);
                    }
                    else if (indexArray[total + j - 1] + 1 > 8)
                    {
                        GameLayer.BallGroup_TWO_EIGHT.Add(ballObj);
                    }

                    GameLayer.BallGroup_TOTAL.Add(ballObj);
                }
                total += i;
            }
        }
        else
        {//9个色子
            textures = new Texture2D[10];

            for (int i = 0; i < 10; i++)
            {
                textures[i] = Resources.Load("snooker" + i.ToString()) as Texture2D;
            }

            for (int i = 1; i <= 5; i++)
             {
                // Row widths come out as 1, 2, 3, 2, 1, which gives the diamond.
                int max_col = i % 4 == 0 ? 2 : i % 4;
                for (int j = 1; j <= max_col; j++)
                {
                    total++;
                    Vector3 pos = new Vector3(-0.55f * (max_col - 1) + (j - 1) * 0.55f * 2, 0.98f, 5.8f + 1.1f * (i - 1));
                    GameObject ballObj = Instantiate(ball, pos, new Quaternion(1, 0, 0, 1.5707963f));
                    ballObj.transform.parent = this.transform.parent;
                    ballObj.transform.GetComponent<Renderer>().material.mainTexture = textures[indexArray[total -1] + 1];
                    ballObj.GetComponent<BallScript>().ballId = indexArray[total - 1] + 1;

                    if(indexArray[total - 1] + 1 != 8)
                    {
                        GameLayer.BallGroup_ONE_NINE.Add(ballObj);
                    }
                    GameLayer.BallGroup_TOTAL.Add(ballObj);
                }
            }
        }
    }

    /// <summary>
    /// Returns a shuffle of 0..n-1, where n is 9 when length exceeds 8 and 15 otherwise; the value
    /// index is kept out of the draw and always placed at slot 4.
    /// </summary>
    int[] RandomArray(int length, int index)
    {
        length = length > 8 ? 9 : 15;
        System.Collections.ArrayList indexlist = new System.Collections.ArrayList();
        int[] randomArray = new int[length];
        for (int i = 0; i < length; i++)
        {
            if (i != index)
            {
                indexlist.Add(i);
            }
        }
        for (int i = 0; i < length; i++)
        {
            if( i == 4)
            {
                randomArray[i] = index;
                continue;
            }
            // The float upper bound just under Count makes the cast yield 0..Count-1; with 3
            // values left, the range is [0, 2.9).
            int random = (int)Random.Range(0.0f, (float)(indexlist.Count - 0.1f));
            randomArray[i] = (int)indexlist[random];
            indexlist.RemoveAt(random);
        }
        return randomArray;
    }
}
