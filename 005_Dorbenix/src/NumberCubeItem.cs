/*
 * Shows one number on a cube's label; NumberCubeLine sets it once per cube.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberCubeItem : MonoBehaviour
{
    [SerializeField] private Text numberText;

    public void SetNumber(int number)
    {
        numberText.text = number.ToString();   
    }
}
