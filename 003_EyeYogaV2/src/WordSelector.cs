/*
 * Replaces a Text component's own content with its translation from TipsController.Text when the
 * object is enabled, and applies the size and spacing set for that language. The loaded flags make
 * each language's conversion happen at most once, because the text then holds the translation and
 * a second lookup would use it as the key. Keys other than "cn" and "en" leave the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordSelector : MonoBehaviour {

    public int font_size_cn;
    public int font_size_en;
    public float line_spacing_cn;
    public float line_spacing_en;

    public bool loaded_cn = false;
    public bool loaded_en = false;

    void Start () {

    }

    void OnEnable() {

        var text = GetComponent<Text> ();
        if (!loaded_cn && TipsController.curr_words_key == "cn") {
            string word = TipsController.Text (text.text);
            text.text = word;

            // A zero size or spacing keeps the value set on the component.
            if (font_size_cn != 0) {
                text.fontSize = font_size_cn;
            }

            if (line_spacing_cn != 0) {
                text.lineSpacing = line_spacing_cn;
            }

            loaded_cn = true;
        } else if (!loaded_en && TipsController.curr_words_key == "en") {

            string word = TipsController.Text (text.text);
            text.text = word;

            if (font_size_en != 0) {
                text.fontSize = font_size_en;
            }

            if (line_spacing_en != 0) {
                text.lineSpacing = line_spacing_en;
            }

            loaded_en = true;
        }

    }

    void Update () {

    }
}
