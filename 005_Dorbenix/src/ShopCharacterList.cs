/*
 * Builds the character shop list: one row per non-null character in CharacterDatabase. Each row
 * shows the icon, name, coin price and an optional diamond price. Each row's RefreshButton is
 * registered in m_RefreshCallback so that Buy can update every row after a purchase. Ownership is
 * checked by character name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCharacterList : ShopLIst
{
	public override void Populate()
	{
		// Clearing the chain drops closures that point at rows from an earlier Populate call.
		m_RefreshCallback = null;

		// Clear existing item
		foreach (Transform t in listRoot)
		{
			Destroy(t.gameObject);
		}
        foreach (var r in CharacterDatabase.dictionary)
        {
            Character ch = r.Value;

            if (ch == null)
                continue;

            var go = Instantiate(prefabItem);
			go.transform.SetParent(listRoot, false);
			var item = go.GetComponent<ShopItemListItem>();
            item.icon.sprite = ch.icon;
            item.nameText.text = ch.characterName;
            item.pricetext.text = ch.cost.ToString();
            item.buyButton.image.sprite = item.buyButtonSprite;

            // The diamond price panel is shown only for a positive diamond cost, so characters
            // priced in coins alone hide it.
            if(ch.diamondCost > 0)
            {
                item.diamondText.transform.parent.gameObject.SetActive(true);
                item.diamondText.text = ch.diamondCost.ToString();
            }
            else
            {
                item.diamondText.transform.parent.gameObject.SetActive(false);
            }

            item.buyButton.onClick.AddListener(() => { Buy(ch); });

            m_RefreshCallback += () =>
            {
				RefreshButton(item, ch);
            };

            RefreshButton(item, ch);
        }
	}

    /// <summary>
    /// Either an unaffordable currency or existing ownership disables the button, and red text
    /// marks which currency falls short.
    /// </summary>
    protected void RefreshButton(ShopItemListItem item, Character ch)
    {
        if (ch.cost > PlayerData_Paoku.instance.coins)
        {
            item.buyButton.interactable = false;
            item.pricetext.color = Color.red;
        }
        else
        {
            item.pricetext.color = Color.black;
        }

        if(ch.diamondCost > PlayerData_Paoku.instance.diamonds)
        {
            item.buyButton.interactable = false;
            item.diamondText.color = Color.red;
        }
        else
        {
            item.diamondText.color = Color.black;
        }

        if (PlayerData_Paoku.instance.characters.Contains(ch.characterName))
        {
            item.buyButton.interactable = false;
            item.buyButton.image.sprite = item.disabledButtonSprite;
            item.buyButton.transform.GetChild(0).GetComponent<Text>().text = "Owned";
        }
    }

    /// <summary>
    /// Deducts both costs, records the character name, saves, then refreshes all rows so their
    /// affordability reflects the new balances.
    /// </summary>
    public void Buy(Character ch)
    {
        PlayerData_Paoku.instance.coins -= ch.cost;
        PlayerData_Paoku.instance.diamonds -= ch.diamondCost;
        PlayerData_Paoku.instance.AddCharacter(ch.characterName);
        PlayerData_Paoku.instance.Save();
        Refresh();
    }
}
