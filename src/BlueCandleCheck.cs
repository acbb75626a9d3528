/*
 * Runs Check once, about half a second after the first Update. If the required state is set and
 * the blue candle is not in the inventory, it adds the candle and hides its scene copy.
 */
using UnityEngine;

public class BlueCandleCheck : MonoBehaviour
{
	public ConditionHelper		neededState;
	public	Inventory_Items_t	blueCandleINV;
	public	GameObject			invObj;
	public	GameObject			sceneCandle;
	public  bool				bUpdated;
	public	float				time;
	
	
	
	void Update ()
	{
		// The first frame with time at or below zero schedules the check 0.5 s ahead. A positive
		// time set beforehand is used as the deadline directly.
		if (bUpdated == false && time <= 0.0f)
		{
			time = Time.time + 0.5f;
		}
		else
		{
			if (bUpdated == false && Time.time > time)
			{
				Check();
				bUpdated = true;
			}
		}
	}
		
	private void Check()
	{
		Precondition p = null;
		// Nothing happens unless every condition in neededState holds.
		if (neededState.CheckConditions(ref p))
		{
			Debug.Log("We have the blue Candle");
			if (InventoryController.instance.HasInventoryItem(blueCandleINV)==false)
			{
				Debug.Log("State is set but no candle, giving the candle.");
				InventoryController.instance.AddToInventory(invObj,blueCandleINV,1);
				sceneCandle.active = false;
			}
			else
			{
				Debug.Log("Candle already there, not giving it");
					
			}
		}
	}
}
