/*
 * Puts focus on the account field at start. Each Tab press then alternates focus between the
 * account and password fields, using index to track which field has focus (0 for account, 1 for
 * password).
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginKey : MonoBehaviour
{
    public GameObject tbxAcc;
    public GameObject tbxPwd;
    public int index;
    void Start()
    {
        index = 0;
        tbxAcc.GetComponent<InputField>().ActivateInputField();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (index == 0)
            {
                index = 1;
                tbxPwd.GetComponent<InputField>().ActivateInputField();
            }
            else if (index == 1)
            {
                index = 0;
                tbxAcc.GetComponent<InputField>().ActivateInputField();
            }
        }
    }
}
