/*
 * Builds the accessory shop list. All existing rows are destroyed, then for each character with at
 * least one accessory it adds a name header, followed by one row per accessory showing its coin
 * cost, optional diamond cost and icon. Ownership is keyed by a "character:accessory" string. Each
 * row registers its own RefreshButton call in m_RefreshCallback, so a purchase through Buy
 * re-evaluates every row against the updated balances.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopAccesoriesList : ShopLIst
{
	public GameObject headerPrefab;

    public override void Populate()
	{
		// The callback chain is cleared first so that Refresh does not update rows that are about
		// to be destroyed.
		m_RefreshCallback = null;

		// Clear existing item
		foreach (Transform t in listRoot)
		{
			Destroy(t.gameObject);
		}
		foreach (var r in CharacterDatabase.dictionary)
		{
            Character currentCharacter = r.Value;

            if(currentCharacter == null)
                continue;
            if(currentCharacter.accessories == null)
                continue;
            if(currentCharacter.accessories.Length < 1)
                continue;

			{
                // Headers are added only for characters that pass the checks above, so a character
                // with no accessories gets no header.
                var header = Instantiate(headerPrefab);
                header.transform.SetParent(listRoot, false);
                header.GetComponent<ShopItemListItem>().nameText.text = currentCharacter.characterName;
            }

            for(int i = 0; i < currentCharacter.accessories.Length; ++i)
            {
                // Declared inside the loop, so each click and refresh closure captures its own
                // accessory rather than the last one.
                CharacterAccessories accessory = currentCharacter.accessories[i];
                var go = Instantiate(prefabItem);
                go.transform.SetParent(listRoot, false);
                            
                var item = go.GetComponent<ShopItemListItem>();
                            
                // Joining the two names means same-named accessories on different characters are
                // still tracked separately: "Cat" and "Hat" give "Cat:Hat".
                string accessoryCompoundName = currentCharacter.characterName + ":" + accessory.accessoryName;

                item.nameText.text = accessory.accessoryName;
                item.pricetext.text = accessory.cost.ToString();
                item.icon.sprite = accessory.accessoryIcon;
                
                item.buyButton.image.sprite = item.buyButtonSprite;

                if(accessory.diamondCost > 0)
                {
                    item.diamondText.transform.parent.gameObject.SetActive(true);
                    item.diamondText.text = accessory.diamondCost.ToString();
                }
                else
                {
                    item.diamondText.transform.parent.gameObject.SetActive(false);
                }
                
                item.buyButton.onClick.AddListener(() => {
                    Buy(accessoryCompoundName, accessory.cost, accessory.diamondCost); 
                });

                m_RefreshCallback += () =>
                {
                    RefreshButton(item, accessory, accessoryCompoundName);
                };

                RefreshButton(item, accessory, accessoryCompoundName);
            }
        }
	}

    /// <summary>
    /// The button is disabled if the coin cost or the diamond cost exceeds the player's balance, or
    /// if the accessory is already owned. A shortfall turns that currency's text red, and owned
    /// items get the disabled sprite and the "Owned" label. No branch here sets the button back to
    /// interactable.
    /// </summary>
    protected void RefreshButton(ShopItemListItem item, CharacterAccessories accessory, string compoundName)
    {
        if (accessory.cost > PlayerData_Paoku.instance.coins)
        {
            item.buyButton.interactable = false;
            item.pricetext.color = Color.red;
        }
        else
        {
            item.pricetext.color = Color.black;
        }

        if(accessory.diamondCost > PlayerData_Paoku.instance.diamonds)
        {
            item.buyButton.interactable = false;
            item.diamondText.color = Color.red;
        }
        else
        {
            item.diamondText.color = Color.black;
        }

        if (PlayerData_Paoku.instance.characterAccessories.Contains(compoundName))
        {
            item.buyButton.interactable = false;
            item.buyButton.image.sprite = item.disabledButtonSprite;
            item.buyButton.transform.GetChild(0).GetComponent<Text>().text = "Owned";
        }
    }

    /// <summary>
    /// Balances are not checked here; an unaffordable or owned item is kept from being bought only
    /// by the disabled button state that RefreshButton sets.
    /// </summary>
    public void Buy(string name, int cost, int diamondsCost)
    {
        PlayerData_Paoku.instance.coins -= cost;
        PlayerData_Paoku.instance.diamonds -= diamondsCost;
        PlayerData_Paoku.instance.AddAccessory(name);
        PlayerData_Paoku.instance.Save();
        Refresh();
    }
}
