using UnityEngine;

public class CheckDistance : MonoBehaviour
{
    void Awake()
    {
       
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
