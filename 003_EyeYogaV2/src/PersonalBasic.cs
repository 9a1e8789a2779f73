using EyeYogaV2.Data;
using UnityEngine;
using UnityEngine.UI;

public class PersonalBasic : MonoBehaviour
{
    public Text Text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Refreshed on every enable so the text follows the current account.
        Text.text = AccountInfo.userTypeContent;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
