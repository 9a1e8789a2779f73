/*
 * Loads the scene named in SceneName when the Button on the same GameObject is clicked; the
 * listener is attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BtnChangeScene : MonoBehaviour
{
    Button btn;
    public string SceneName;
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(ReStart);
    }
    void ReStart()
    {
        SceneManager.LoadScene(SceneName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
