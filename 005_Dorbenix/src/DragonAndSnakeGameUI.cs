/*
 * Sizes this game UI panel to fill its parent and hides it on load. Each time it is shown, it
 * hides the first seven icons under both tool buttons and then shows only the icon at each saved
 * tool index.
 */
using UnityEngine;
using UnityEngine.UI;


public class DragonAndSnakeGameUI : MonoBehaviour
{
    private void Awake()
    {
        var rectTra = GetComponent<RectTransform>();
        rectTra.anchoredPosition3D = Vector3.one;
        // Zero offsets on both corners make the rect match its anchors exactly, so the panel
        // covers its anchor area with no margin.
        rectTra.offsetMax = Vector2.zero;
        rectTra.offsetMin = Vector2.zero;
        transform.localScale = Vector3.one;
        // The panel starts hidden; OnEnable runs when something else shows it.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // All seven icons per button are hidden first so that only the saved one stays visible
        // after a previous selection.
        transform.Find("Button_Tool0").GetChild(0).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(1).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(2).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(3).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(4).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(5).gameObject.SetActive(false);
        transform.Find("Button_Tool0").GetChild(6).gameObject.SetActive(false);  
        transform.Find("Button_Tool1").GetChild(0).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(1).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(2).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(3).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(4).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(5).gameObject.SetActive(false);
        transform.Find("Button_Tool1").GetChild(6).gameObject.SetActive(false);

        // These keys and defaults (0 and 1) match the ones read when the player role is created,
        // so the icons shown match the equipped tools.
        var tool0Index = PlayerPrefs.GetInt("dragonandsnake_tool0Index", 0);
        var tool1Index = PlayerPrefs.GetInt("dragonandsnake_tool1Index", 1);
        transform.Find("Button_Tool0").GetChild(tool0Index).gameObject.SetActive(true);
        transform.Find("Button_Tool1").GetChild(tool1Index).gameObject.SetActive(true);

    }
}
