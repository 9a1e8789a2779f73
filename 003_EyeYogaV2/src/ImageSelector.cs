/*
 * Swaps a UI Image's sprite between cn and en variants loaded from Resources when the object is
 * enabled and the stored language differs from the one already shown.
 */
using JALLERO.Stero;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//会根据传进来的string key替换掉 sprite
public class ImageSelector : MonoBehaviour
{
    public string id;

    Sprite sprite_cn;
    Sprite sprite_en;
    void Awake()
    {
        id = "cn";
    }

    void OnEnable()
    {
        if (this.id == TipsController.curr_words_key)
        {
            return;
        }

        //默认第一次是没数据的
        var new_id = Edata.GetData("lang", "cn");
        if (this.id != new_id)
        {
            this.id = new_id;
            var _img = GetComponent<Image>();
            if (this.id == "cn")
            {
                if (sprite_cn == null)
                {
                    // The load path reuses the current sprite's name, so both language folders
                    // need a sprite of that name. Loaded sprites are cached per language.
                    sprite_cn = Resources.Load<Sprite>("Images/cn/" + _img.sprite.name);
                }
                _img.sprite = sprite_cn;
            }
            if (this.id == "en")
            {
                if (sprite_en == null)
                {
                    sprite_en = Resources.Load<Sprite>("Images/en/" + _img.sprite.name);
                }
                _img.sprite = sprite_en;
            }

        }
    }

    void Update()
    {
    }
}
