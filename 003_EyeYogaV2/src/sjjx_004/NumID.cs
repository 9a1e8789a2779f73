/*
 * Holds the numeric value a digit image stands for; GameController reads it when building a
 * question.
 */
using UnityEngine;

namespace sjjx_004
{
    public class NumID : MonoBehaviour
    {
        public int numID;
    }
}
