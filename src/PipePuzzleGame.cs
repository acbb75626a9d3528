using UnityEngine;

/// <summary>
/// Inventory slot holding a pipe piece that covers the hole numbers in HolesCovered.
/// </summary>
public class PipePuzzleElement : SceneInventoryHotSpot
{
	public PipePuzzleGame Game;		// game ref
	public int[] HolesCovered;		// slots covered by this item

	public EZSimpleClickReflecter[] OverlayHotSpots;	// overlays for holes covered by inv item, so player can select dragged object

	// Use this for initialization
	void Start()
	{
		Type = POINTER_INFO.INPUT_EVENT.DRAG;
		siType = TYPE.TapBackAndDragger;
		Initialize();
	}

	// Is this slot number covered by this item, or is it not onscreen?
	public bool VacantSlot( int slot )
	{
		// A slot showing no item covers nothing, so every hole counts as vacant.
		if( ShowingInventory )
		{
			foreach( int s in HolesCovered )
			{
				if( s == slot )
					return false;
			}
		}
		return true;
	}

	protected override void AfterLoadInvItem()
	{
		// position holograms
		foreach( EZSimpleClickReflecter rfc in OverlayHotSpots )
		{
			// Each overlay moves to this piece's position but keeps its own z.
			Vector3 pos = gameObject.transform.localPosition;
			pos.z = rfc.transform.localPosition.z;
			rfc.ClickDestination = this;
			rfc.transform.localPosition = pos;
		}

		// Let the piece move
		Debug.Log("Set inventory Item on dragger " + CurrentItem);
		cloneObj.GetComponent<Dragger>().Inventory = CurrentItem;

		Game.CheckWin();
	}

	// called when done and saved to inventory
	protected override void AfterClearInvItem()
	{
		// shove holograms off screen so they don't get clicked
		foreach( EZSimpleClickReflecter rfc in OverlayHotSpots )
		{
			Vector3 pos = rfc.transform.localPosition;
			// Each load moves the overlays 100 units in x. AfterLoadInvItem restores x and y from
			// the piece.
			pos.x -= 100;
			rfc.transform.localPosition = pos;
		}
	}

	// check if all holes this will cover are empty.  If so set inventory state to allow drag
	public override bool HitTestWantsInventory(Inventory_Items_t item)
	{
		Debug.Log("Hit Test Wants Inventory: pipe game");

		bool wants = false;
		// A drop is accepted only if the base accepts the item and no other element covers any of
		// these holes. With an empty HolesCovered, the base decision alone counts.
		if(base.HitTestWantsInventory(item))
		{
			foreach( int i in HolesCovered )
			{
				if( !Game.VacantSlot( this, i ) )
					return false;
			}

			wants = true;
		}
		return wants;
	}
}

public class PipePuzzleGame : MonoBehaviour
{
	public GameObject PuzzleHotSpotGroup;	// parent of pipe items
	public ActionOnHelper ActionOnWin;	// action on win
	public PipePuzzleElement[] Wins;	// elements on win like diverter, make sure they are vacant
	public Inventory_Items_t[] Pipes;		// items to slam into Wins if skip
	PipePuzzleElement[] Elements;		// Pipe Items with hotspots to click

	public ShowHide pipesCover;

	public EZSimpleHotSpot[] bolts;		// give to player when skipping
	public MiniGame Game;

	bool bSkipping = false;
	int iSkippingBolt;
	float skipTime;

	// Use this for initialization
	void Start()
	{
		Game.Initialize(gameObject);

		// get Game Element list
		Elements = PuzzleHotSpotGroup.GetComponentsInChildren<PipePuzzleElement>();
		foreach( PipePuzzleElement e in Elements )
		{
			e.Game = this;
		}
	}

	void Update()
	{
		// One bolt drops per second, with an extra second after the last before the pipes are
		// placed. With 3 bolts, drops happen at 0, 1 and 2 s and pipes at 4 s. With no bolts,
		// pipes are placed on the first update.
		if( bSkipping && skipTime < Time.time )
		{
			if( iSkippingBolt < bolts.Length )
			{
				Inventory_Items_t item = bolts[iSkippingBolt].WantsInventory;
				bolts[iSkippingBolt].OnDropInventoryItem( item );
				InventoryController.instance.RemoveFromInventory( item, true );
				iSkippingBolt++;
				skipTime = Time.time + 1.0f;

				if( iSkippingBolt == bolts.Length )
					skipTime += 1.0f; // give actor time to finish drop animation
			}
			else
			{
				bSkipping = false;
				SkipPipes();
			}
		}
	}

	// snap pieces in place on Skip
	public void Skip()
	{
		if( pipesCover.Visible )
		{
			bSkipping = true;
			iSkippingBolt = 0;
			skipTime = Time.time;
		}
		else
			SkipPipes();
	}

	void SkipPipes()
	{
		foreach( PipePuzzleElement e in Elements )
		{
			// Every element is emptied and disabled before the pipes are dropped into Wins.
			e.DitchCurrentObject();
			e.Disable();
		}
		// Wins[i] receives Pipes[i], so Wins needs at least as many entries as Pipes.
		for( int i = 0; i < Pipes.Length; i++ )
		{
			Wins[i].OnDropInventoryItem( Pipes[i] );
			InventoryController.instance.RemoveFromInventory( Pipes[i], true );
		}
		InventoryController.instance.ScrollMakeVisible(0);	// hack
	}

	// Check if slot i is not covered by any element other than caller
	public bool VacantSlot(PipePuzzleElement caller, int i)
	{
		foreach( PipePuzzleElement e in Elements )
		{
			if( e != caller )
			{
				if( !e.VacantSlot(i) )
					return false;
			}
		}
		return true;
	}

	// Called by elements when an item is placed
	public void CheckWin()
	{
		// A win needs every slot from 0 to 13 covered by some element. The first vacant slot ends
		// the check.
		for( int i = 0; i <= 13; i++ )	// slots 0 to 13
		{
			bool win = true;

			// possible win if all elements return vacant
			foreach( PipePuzzleElement e in Elements )
			{
				if( !e.VacantSlot(i) )
				{
					win = false;
					break;
				}
			}

			if( win )
			{
				Debug.Log("PipePuzzle.CheckWin " + i + " is vacant");
				return;	// didn't win
			}
		}
		Game.Win();
		ActionOnWin.RunAction();

		// Elements are disabled after the win so pieces can't be moved again.
		foreach( PipePuzzleElement e in Elements )
		{
			e.Disable();
		}
	}
}
