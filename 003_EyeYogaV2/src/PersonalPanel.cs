using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Hides the check record entry in the ALB version.
/// </summary>
public class PersonalPanel : MonoBehaviour
{
    public GameObject CheckRecord;
    // Start is called before the first frame update
    void Start()
    {
        if (Loading.IsALBVersion)
        {
            CheckRecord.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
