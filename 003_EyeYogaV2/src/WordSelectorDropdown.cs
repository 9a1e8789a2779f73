/*
 * On Start, passes every dropdown option and the child "Label" Text through TipsController.Text
 * once, so TipsController.Load must already have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordSelectorDropdown : MonoBehaviour {

    // Use this for initialization
    void Start () {

        var _dropdown = GetComponent<Dropdown> ();
        foreach (Dropdown.OptionData value in _dropdown.options) {
            value.text = TipsController.Text (value.text);
        }

        var _label = transform.Find ("Label").GetComponent<Text> ();
        _label.text = TipsController.Text (_label.text);
    }

    private void OnEnable () {

    }

    // Update is called once per frame
    void Update () {

    }
}
