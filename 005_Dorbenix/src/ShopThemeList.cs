/*
 * Empty component with no behaviour in Start or Update.
 */
using UnityEngine;
using UnityEngine.UI;
using JALLERO;

public class ShopThemeList : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {

    }
}
