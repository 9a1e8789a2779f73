using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class SteroPanel : MonoBehaviour
{
    public Dropdown dropdownSide;
    public Dropdown dropdownSteroType;
    public Dropdown dropdownModelType;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 下拉框值改变
    /// </summary>
    public void OnDropdownChange()
    {
        // Both type values must be set before ApplyChange so it applies them together.
        JALLERO.Stero.SteroController.steroType = dropdownSteroType.value;
        JALLERO.Stero.SteroController.modelType = dropdownModelType.value;
        JALLERO.Stero.SteroController.ApplyChange();
    }

    public void OnDropdownChangeEye()
    {
        // Dropdown index is cast straight to SteroSide, so option order must match the enum order.
        JALLERO.Stero.SteroController.steroSide = (JALLERO.Stero.SteroSide)dropdownSide.value;
    }


    public void OnDropdownChangeTreat()
    {
        // Reuses the side dropdown's index as the treatment value.
        BVController.ChangeTreat(dropdownSide.value);
    }
}
