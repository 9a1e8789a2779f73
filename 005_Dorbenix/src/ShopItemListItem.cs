/*
 * Holds references to one shop row's widgets and its button sprites, filled in by the shop list
 * classes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemListItem : MonoBehaviour
{
	public Image icon;
	public Text nameText;
	public Text pricetext;	
    public Text diamondText;

	public Button buyButton;

	public Text countText;

    public Sprite buyButtonSprite;
    public Sprite disabledButtonSprite;
}
