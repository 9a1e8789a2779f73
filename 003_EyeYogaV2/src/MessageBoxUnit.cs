using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using EyeYogaV2.Data;
/// <summary>
/// Holds references to the box widgets. MessageBox finds the parts by name instead.
/// </summary>
public class MessageBoxUnit : MonoBehaviour
{
    public Button btnOK;
    public Button btnClose;
    public Text textMsg;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
