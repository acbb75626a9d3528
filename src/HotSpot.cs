using UnityEngine;

public class HotSpot : MonoBehaviour
{
	// What item is activated by this hotspot

	public Scene_Items_t	scene_item;

	// What items and states are required

	public Precondition[] RequiredANY = new Precondition[0];
	public Precondition[] RequiredALL = new Precondition[0];

	// What happens on success
	
	public MonoBehaviour SuccessMessageObj;
	public string SuccessMethod = string.Empty;

	private void Start()
	{
	}
	
	// Inventory check
	private bool CheckCondition( Precondition cond )
	{
		// Inventory Item not in inventory
		if( cond.Inventory.Inventory != Inventory_Items_t.NONE && ! InventoryController.instance.HasInventoryItem( cond.Inventory.Inventory ) )
		{
			return false;
		}

		// Level Item state change required and not at that state
		if( cond.State.State != States_t.NONE && ! ChapterData.instance.HasState( cond.State.State ) )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// All RequiredALL entries must pass, then at least one RequiredANY entry must pass. An empty
	/// list imposes nothing, so with both empty this returns true. A field set to NONE is skipped
	/// in CheckCondition.
	/// </summary>
	private bool CheckConditions()
	{
		if (RequiredALL.Length > 0)
		{
			for( int i = 0; i < RequiredALL.Length; i ++ )
			{
				if (!CheckCondition(RequiredALL[i]))
				{
					return false;
				}
			}
		}

		if (RequiredANY.Length > 0)
		{
			for( int i = 0; i < RequiredANY.Length; i ++ )
			{
				if( CheckCondition( RequiredANY[i] ) ) {
					return true;
				}
			}

			return false;
		}
		else
		{
			return true;
		}
	}

	private void Tap (Vector3 position) 
	{
		// Success shows the pickup text and sends SuccessMethod when it is set; failure shows the
		// look text instead.
		if( CheckConditions() )
		{
			ChapterData.instance.ShowPickupString(scene_item);

			if (SuccessMessageObj != null && SuccessMethod != null && SuccessMethod.Length != 0)
			{
				SuccessMessageObj.SendMessage( SuccessMethod );
			}
		}
		else
		{
			ChapterData.instance.ShowLookString(scene_item);
		}
	}
}
