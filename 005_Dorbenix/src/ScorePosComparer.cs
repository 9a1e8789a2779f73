/*
 * Orders ScorePos entries by descending score, so higher scores sort first and equal scores
 * compare as 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

internal class ScorePosComparer : IComparer<ScorePos>
{
    public int Compare(ScorePos x, ScorePos y)
    {
        if (x.score < y.score)
        {
            return 1;
        }
        else if (x.score > y.score)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
