/*
 * Declares a two-entry red and blue color array; its Awake, Start and OnEnable do nothing.
 */
using UnityEngine;

public class Tss_003_BallAction : MonoBehaviour {

    private Color[] colors = new Color[]{
        Color.red,
        Color.blue
    };
   
    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {

    }


    private void OnEnable()
    {

    }
}
