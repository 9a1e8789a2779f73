using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button handler that forwards its configured TreatmentType to the main scene.
/// </summary>
public class TrainType : MonoBehaviour
{
    public int TrainIndex;
    public int TreatmentType;
    public MainScene mainScene;
    // Start is called before the first frame update
    void Awake()
    {
        
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TrainTypeChange()
    {
        mainScene.OnTrainTypeButtonClick(TreatmentType);
    }
}
