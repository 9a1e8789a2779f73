using UnityEngine;

public class GoTrain : MonoBehaviour
{
    public GameObject Normal;
    public GameObject Enter;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Mouse events need a Collider on this object. They swap the normal and hover visuals.
    /// </summary>
    private void OnMouseEnter() {
        Debug.Log("OnMouseEnter!");
        Normal.SetActive(false);
        Enter.SetActive(true);
    }

    private void OnMouseExit() {
        Debug.Log("OnMouseExit!");
        Normal.SetActive(true);
        Enter.SetActive(false);
    }
}
