using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coin sitting on one of the Pts; Position indexes Pts.
/// </summary>
public class RuneGameElement : EZSimpleHotSpot
{
	public bool IsCoinType1;
	public int Position;
	public RuneGame theGame;

	// Called when object is touched
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		return false;
	}
}

/// <summary>
/// Forwards clicks to the game and shows one of three states: red, green or disabled.
/// </summary>
public class RuneGameButton : EZSimpleHotSpot
{
	public ShowHide Red;
	public ShowHide Green;
	public ShowHide Disabled;
	public int Position;
	public RuneGame theGame;

	void Start()
	{
	}

	public void Disable()
	{
		Red.Hide();
		Green.Hide();
		Disabled.Show();
	}
	public void Enable()
	{
		Red.Hide();
		Green.Hide();
		Disabled.Hide();
	}
	public void ShowGreen()
	{
		Red.Hide();
		Green.Show();
		Disabled.Hide();
	}
	public void ShowRed()
	{
		Red.Show();
		Green.Hide();
		Disabled.Hide();
	}
	// Called when object is touched
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		theGame.ClickPiece(this);
		return false;
	}
}

/// <summary>
/// The two points a coin at curPos may move to.
/// </summary>
class rune_game_move
{
	public rune_game_move( int c, int t1, int t2 )
	{
		curPos = c;
		newPos1 = t1;
		newPos2 = t2;
	}
	public int curPos;
	public int newPos1;
	public int newPos2;
}

public class RuneGame : MonoBehaviour
{
	public GameObject[] Pts;
	public RuneGameElement[] Elems;
	public RuneGameButton[] Buttons;

	int PressedBtnPos = -1;
	List<rune_game_move> m_moves;
	MoveHelper m_mover;
	float moverEndTime;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;

	// Use this for initialization
	void Awake()
	{
		Game.Initialize(gameObject);

		foreach( RuneGameElement e in Elems )
		{
			e.theGame = this;
		}
		foreach( RuneGameButton e in Buttons )
		{
			e.theGame = this;
		}

		// Buttons start enabled only where a coin sits, with nothing selected.
		UpdateAfterMove();
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_mover!=null )
		{
			if( m_mover.Update() )
			{
				UpdateAfterMove();
				CheckWin();
				// CanMove stays false until Time.time passes this.
				moverEndTime = Time.time;
				m_mover = null;
			}
		}
	}

	/// <summary>
	/// Returns the first coin at the position, or null if the point is empty.
	/// </summary>
	RuneGameElement SlotGameElement( int Position )
	{
		foreach( RuneGameElement e in Elems )
		{
			if( e.Position == Position )
				return e;
		}
		return null;
	}


	void UpdateAfterMove()
	{
		foreach( RuneGameButton e in Buttons )
		{
			if( SlotGameElement( e.Position ) == null )
			{
				e.Disable();
			}
			else
			{
				e.Enable();
			}
		}
		PressedBtnPos = -1;
	}
	bool CanMove()
	{
		// Clicks are ignored while a coin slides and until moverEndTime has passed.
		return Time.time > moverEndTime && m_mover == null;
	}

	// Skip this minigame
	void Skip()
	{
		// Type-1 coins go to 7 and then 1, the others to 3 and then 5. Any further coin of a kind
		// also lands on that kind's second spot.
		int n = 0;
		int m = 0;
		foreach( RuneGameElement e in Elems )
		{
			if( e.IsCoinType1 )
			{
				if( m == 0 )
				{
					e.transform.localPosition = Pts[7].transform.localPosition;
					e.Position = 7;
				}
				else
				{
					e.transform.localPosition = Pts[1].transform.localPosition;
					e.Position = 1;
				}
				m++;
			}
			else
			{
				if( n == 0 )
				{
					e.transform.localPosition = Pts[3].transform.localPosition;
					e.Position = 3;
				}
				else
				{
					e.transform.localPosition = Pts[5].transform.localPosition;
					e.Position = 5;
				}
				n++;
			}
		}
		CheckWin();
	}

	void CheckWin()
	{
		// Type-1 coins must sit on 1 or 7 and the others on 3 or 5. An empty Elems wins at once.
		foreach( RuneGameElement e in Elems )
		{
			if( e.IsCoinType1 && e.Position != 1 && e.Position != 7 )
			{
				Debug.Log( "Elem.Position1" + e.Position );
				return;
			}
			else if( !e.IsCoinType1 && e.Position != 3 && e.Position != 5 )
			{
				Debug.Log( "Elem.Position2" + e.Position );
				return;
			}
		}
		Debug.Log( "RuneGame.Done!" );
		Game.Win();
		ActionOnWin.RunAction();
	}

	void make_move_list()
	{
		if( m_moves == null )
		{
			// Each point leads to the points 3 and 5 steps ahead, wrapping at 8. For example, 6
			// leads to 1 and 3.
			m_moves = new List<rune_game_move>();
			m_moves.Add( new rune_game_move( 0, 3, 5 ) );
			m_moves.Add( new rune_game_move( 1, 4, 6 ) );
			m_moves.Add( new rune_game_move( 2, 5, 7 ) );
			m_moves.Add( new rune_game_move( 3, 6, 0 ) );
			m_moves.Add( new rune_game_move( 4, 7, 1 ) );
			m_moves.Add( new rune_game_move( 5, 0, 2 ) );
			m_moves.Add( new rune_game_move( 6, 1, 3 ) );
			m_moves.Add( new rune_game_move( 7, 2, 4 ) );
		}
	}
	rune_game_move GetMove( int position )
	{
		make_move_list();
		foreach( rune_game_move m in m_moves )
		{
			if( m.curPos == position )
				return m;
		}
		return null;
	}

	public bool CheckMove( int fromPos, int toPos )
	{
		// m_moves is not built here. It is reached only after a selection, which builds it through
		// GetMove.
		foreach( rune_game_move m in m_moves )
		{
			if( m.curPos == fromPos )
				return (m.newPos1 == toPos || m.newPos2 == toPos );
		}
		return false;
	}

	// Select a piece, deselect it, or move the selected piece to an empty reachable position
	public void ClickPiece(RuneGameButton btnIn )
	{
		if( !CanMove() ) return;

		RuneGameElement slot = SlotGameElement( btnIn.Position );
		Debug.Log( "Clicking Position " + btnIn.Position + " slot " + slot );
		if( PressedBtnPos == -1 )
		{
			if( slot != null )
			{
				PressedBtnPos = btnIn.Position;
				// turn off the buttons we can't move to
				rune_game_move move = GetMove( btnIn.Position );
				foreach( RuneGameButton e in Buttons )
				{
					// A reachable target shows red if occupied and enabled if empty. The selected
					// button turns green, and all others are disabled.
					if( e.Position == move.newPos1 || e.Position == move.newPos2 )
					{
						if( SlotGameElement( e.Position ) != null )
						{
							e.ShowRed();
						}
						else
							e.Enable();
					}
					else if( e.Position == btnIn.Position )
					{
						e.ShowGreen();
					}
					else
					{
						e.Disable();
					}
				}
			}
		}
		else if ( PressedBtnPos == btnIn.Position )
		{
			// turn on buttons if nothing is in the way
			UpdateAfterMove();
			// After a deselect, clicks stay blocked for another 0.255 s.
			moverEndTime = Time.time + 0.1f + 0.155f;
		}
		else if( slot == null && CheckMove( PressedBtnPos, btnIn.Position ) )
		{
			// A move needs an empty target reachable from the selection. Other clicks do nothing.
			Vector3 start_pos = Pts[PressedBtnPos].transform.localPosition;
			Vector3 target_pos = Pts[btnIn.Position].transform.localPosition;

			// move the piece
			slot = SlotGameElement( PressedBtnPos );
			m_mover = new MoveHelper( slot.gameObject, start_pos, target_pos, 0.3f );
			// Position changes at once, while the coin is still sliding. Buttons refresh when the
			// slide ends.
			slot.Position = btnIn.Position;
		}
	}
}
