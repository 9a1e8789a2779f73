/*
 * Builds the consumables shop list. It goes through every value of the ConsumableType enum and
 * adds a row for each type that ConsumableDatabase returns. Unlike characters and accessories,
 * consumables have no owned lock, so they can be bought repeatedly. Each row shows the count the
 * player holds, and that count is updated through the refresh callback after each purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemList : ShopLIst
{
	/// <summary>
	/// Cached once for all instances; it holds every enum value, including types with no database
	/// entry, which Populate skips.
	/// </summary>
	public static Consumable.ConsumableType[] s_ConsumablesTypes = System.Enum.GetValues(typeof(Consumable.ConsumableType)) as Consumable.ConsumableType[];
	
	public override void Populate()
	{
		m_RefreshCallback = null;

		// Clear existing item
		foreach (Transform t in listRoot)
		{
			Destroy(t.gameObject);
		}

		for (int i = 0;i< s_ConsumablesTypes.Length;++i)
		{
            Consumable consumable = ConsumableDatabase.GetConsumable(s_ConsumablesTypes[i]);
            
            if (consumable == null)
                continue;

			var go = Instantiate(prefabItem);
			go.transform.SetParent(listRoot, false);

			var item = go.GetComponent<ShopItemListItem>();
            item.buyButton.image.sprite = item.buyButtonSprite;
			item.nameText.text = consumable.GetConsumableName();
			item.pricetext.text = consumable.GetPrice().ToString();

			if (consumable.GetPremiumCost() > 0)
			{
                item.diamondText.transform.parent.gameObject.SetActive(true);
                item.diamondText.text = consumable.GetPremiumCost().ToString();
			}
			else
			{
                item.diamondText.transform.parent.gameObject.SetActive(false);
			}

			item.icon.sprite = consumable.icon;
			// The count label is turned on only for this list, since only consumables are stacked.
			item.countText.gameObject.SetActive(true);
			item.buyButton.onClick.AddListener(() => { Buy(consumable); });

			m_RefreshCallback += () =>
			{
				RefreshButton(item, consumable);
			};

			RefreshButton(item, consumable);
		}	
	}

	protected void RefreshButton(ShopItemListItem itemList, Consumable consumable)
	{
		// TryGetValue leaves currentAmount at 0 when the player has none of this type, so the row
		// shows 0.
		int currentAmount = 0;
		PlayerData_Paoku.instance.consumables.TryGetValue(consumable.GetConsumableType(), out currentAmount);
		itemList.countText.text = currentAmount.ToString();

		if (consumable.GetPrice() > PlayerData_Paoku.instance.coins)
		{
			itemList.buyButton.interactable = false;
			itemList.pricetext.color = Color.red;
		}
		else
		{
			itemList.pricetext.color = Color.black;
		}

		// Premium cost is compared with diamonds. A cost of 0 never exceeds a non-negative
		// balance.
		if (consumable.GetPremiumCost() > PlayerData_Paoku.instance.diamonds)
		{
			itemList.buyButton.interactable = false;
			itemList.diamondText.color = Color.red;
		}
		else
		{
			itemList.diamondText.color = Color.black;
		}
	}

	public void Buy(Consumable consumable)
	{
		PlayerData_Paoku.instance.coins -= consumable.GetPrice();
		PlayerData_Paoku.instance.diamonds -= consumable.GetPremiumCost();
		// Adds this type to the player's stock before saving, so the refreshed row shows the new
		// count.
		PlayerData_Paoku.instance.Add(consumable.GetConsumableType());
        PlayerData_Paoku.instance.Save();
        Refresh();
    }
}
