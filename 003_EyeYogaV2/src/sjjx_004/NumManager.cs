/*
 * Scene singleton doing the game's arithmetic. Operation returns num1 + num2 for "+", num1 - num2
 * for "-", and 0 for any other sign. Decide reports whether a chosen answer equals the result.
 * Instance is set in Awake, so callers must run after that.
 */
using UnityEngine;

namespace sjjx_004
{
    public class NumManager : MonoBehaviour
    {
        public static NumManager Instance;
        void Awake()
        {
            Instance = this;
        }

        public int Operation(int num1, int num2, string s)
        {
            int result = 0;
            switch (s)
            {
                case "+":
                    result = num1 + num2;
                    break;
                case "-":
                    result = num1 - num2;
                    break;
            }
            return result;
        }
        public bool Decide(int num1, int num2)
        {
            if (num1 == num2)
            {
                return true;
            }
            return false;
        }
    }
}
