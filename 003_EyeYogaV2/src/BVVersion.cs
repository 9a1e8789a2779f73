using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows a fixed version label on the attached Text.
/// </summary>
public class BVVersion : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Text>().text = "BV-1";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
