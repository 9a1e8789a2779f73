/*
 * Base for shop lists: Open rebuilds the rows and then shows the list. Refresh runs every row's
 * refresh closure.
 */
using UnityEngine;

public abstract class ShopLIst : MonoBehaviour
{
	public delegate void RefreshCallback();

	public GameObject prefabItem;

	public RectTransform listRoot;

	protected RefreshCallback m_RefreshCallback;

	public abstract void Populate();

	public void Open()
	{
		Populate();

		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);

		m_RefreshCallback = null;
	}

	public void Refresh()
	{
        // Invoking a null delegate throws, so this only works after Populate has added at least
        // one row and before Close clears the chain.
        m_RefreshCallback();
	}
}
