using UnityEngine;

// One entry of the inventory bar: the swatch in its slot and, for items that need several parts,
// the count text 1 unit in front of it.
public class InvItem
{
	GameObject m_swatch;
	GameObject m_textCounter;
	Inventory_Items_t m_id;
	int m_count;

	public InvItem(GameObject swatch, GameObject textCounter, Inventory_Items_t id, int numberNeeded)
	{
		m_swatch = swatch;
		m_textCounter = textCounter;
		m_id = id;
		// Every entry starts at a count of one, and the setter also refreshes the counter text.
		Count = 1;
		// a new entry is always in view (InventoryController scrolls to it first)
		RenderEnable(true);
	}

	public Inventory_Items_t ID
	{
		get { return m_id; }
	}

	public int Count
	{
		get { return m_count; }
		set
		{
			m_count = value;
			if (m_textCounter != null)
			{
				// The counter object must carry a TextMesh.
				m_textCounter.GetComponent<TextMesh>().text = m_count.ToString();
			}
		}
	}

	public GameObject Swatch
	{
		get { return m_swatch; }
	}

	// the swatch itself is what is dragged out of the inventory and animated back
	public GameObject DraggerObj
	{
		get { return m_swatch; }
	}

	public void RenderEnable(bool enable)
	{
		m_swatch.renderer.enabled = enable;
		if (m_textCounter != null)
		{
			m_textCounter.renderer.enabled = enable;
		}
	}

	public void SetPosition(Vector3 pos)
	{
		m_swatch.transform.position = pos;
		if (m_textCounter != null)
		{
			// The text sits 1 unit lower in z than the swatch, the same offset AddToInventory uses
			// when placing it.
			pos.z = pos.z - 1.0f;
			m_textCounter.transform.position = pos;
		}
	}

	public void DestroyObjs()
	{
		Object.Destroy(m_swatch);
		if (m_textCounter != null)
		{
			Object.Destroy(m_textCounter);
		}
	}
}
