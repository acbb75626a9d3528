using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Positions 0-11 form a ring; 12-14 are side slots reached only from 0, 4 and 8. A ring move
/// rotates one piece 30 degrees about RotationCenter, a side-slot move slides it, and CheckWin runs
/// after each.
/// </summary>
public class FountainPuzzle : MonoBehaviour
{
    /// <summary>
    /// These side-slot indices are used as positions, so Pts holds 15 entries.
    /// </summary>
    const int twelveOclockIndex = 12;
    const int fourOclockIndex = 13;
    const int eighOclockIndex = 14;
    public FountainPuzzlePiece [] PuzzlePiecesUnordered;
    public FountainPuzzlePiece TwelveOclock;
    public GameObject[] ExtraSlots;
    public GameObject RotationCenter;
    public Vector3[] Pts;
    List <FountainPuzzlePiece> RotationList;

    //Rotation Helper
    public float Duration = 0.2f; 
    bool bClockwise;
    MoveHelper m_mover;
    public ActionOnHelper ActionOnWin;
    public bool Won;
    public MiniGame Game;

    // Use this for initialization
    void Start()
    {
        Game.Initialize(gameObject);
        //need to get the 15 point positions for the 12 puzzle.
        Pts = new Vector3[15];
        foreach( FountainPuzzlePiece fp in PuzzlePiecesUnordered)
        {
            // A piece's position indexes Pts, so positions must be 0-14.
            Pts[fp.position] = fp.gameObject.transform.localPosition;
        }

        for (int i = 12; i < 15; ++i)
        {
            // ExtraSlots 0-2 are positions 12-14; StartMoveTo also reads ExtraSlots 3-5, so six
            // entries are needed.
            Pts[i] = ExtraSlots[i - 12].gameObject.transform.localPosition;
        }

        //see if we've already been won; the game doesn't auto-reset
        //but the game only has to be won once to get the roll.
      if (GameSave.GetChapterInt("fountain_puzzle_win", 0) != 0)
            Won = true;
    }
    float totalAngle;
    bool bRotating;
    // Update is called once per frame
    void Update()
    {
        if (bRotating && null != RotationList)
        {
            // Example: Duration 0.2 at deltaTime 0.02 gives 3 degrees per frame, so about 10
            // frames.
            float stepAngle = (30.0f / Duration) * Time.deltaTime;
            // The last step is clamped so the total is exactly 30 degrees; CheckWin can run first
            // because positions were set in StartMoveTo.
            if (30.0f - totalAngle <= stepAngle)
            {
                stepAngle = 30.0f - totalAngle;
                bRotating = false;
                DoneUpdate();
            }

            foreach(FountainPuzzlePiece p in RotationList)
            {
                //rotate each element in the rotation by 30 degrees over Duration.
                if(bClockwise)
                {
                    p.transform.RotateAround( RotationCenter.transform.position, Vector3.back, stepAngle);
                }
                else
                {
                    p.transform.RotateAround( RotationCenter.transform.position, Vector3.forward, stepAngle);
                }
            }
            totalAngle += stepAngle;
        }

        //Check for a MoveHelper for re-arranging the outside of the fountain puzzle
        if(null != m_mover && m_mover.Update())
        {
            DoneUpdate();  //check win when move is complet
            m_mover = null;
        }
    }

    /// <summary>
    /// Try to move piece
    /// Look at the arrangement of the puzzle.
    ///     if dir.y is positive and dominant
    ///         allow 12 o'clock (north)
    ///     if dir.x is positive and dominant
    ///         allow 4 o'clock (east)
    ///     if dir.x is negative and dominant
    ///         allow 8 o'clock (west)
    /// <paramref name="pp"/> the puzzle pieces
    /// <paramref name="dir"/> the direction of the drag.
    /// </summary>
    /// <param name="pp"></param>
    /// <param name="dir"></param>
    public void TryMovePiece(FountainPuzzlePiece pp, Vector3 dir)
    {
        Debug.Log("TryMovePiece");
        if (Won)
        { Debug.Log("You've already won the fountan puzzle game"); return; }

        //we can't do anything is we're rotating around or moving other pieces away.
        if (bRotating ||  null != m_mover)
            return;

        // movelist is reused; AvailableMoves clears it first.
        if (AvailableMoves(pp.position, movelist))
        {
            if (movelist.Count == 1)
            {
                StartMoveTo(pp, movelist[0]);
            }
            else
            {
                PickBestMove(pp, movelist, dir);
            }
        }
    }

    void PickBestMove(FountainPuzzlePiece pp, List<int> moves, Vector3 dir)
    {
        // With two options, a zero drag direction makes no move.
        if (Vector3.zero == dir)
        {
            Debug.Log("Direction 0");
            return;
        }
        //initialize the move point options.
        int m1 = moves[0];
        int m2 = moves[1];

        // A side slot wins when the drag dominates its direction: up for 12, right for 13, left
        // for 14.
        if (twelveOclockIndex == m1 || twelveOclockIndex == m2)
        {
            if (dir.y > 0 && Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
            {
                //by code to put 12 o'clock (position 12) first if 
                //possible
                StartMoveTo(pp, twelveOclockIndex);
                return;
            }
        }
        if (fourOclockIndex == m1 || fourOclockIndex == m2)
        {
            if (dir.x > 0 && Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                //code assumes that if 4o'clock exists, it will be in m1 or
                //m2
                StartMoveTo(pp, fourOclockIndex);
                return;
            }
        }

        if (eighOclockIndex == m1 || eighOclockIndex == m2)
        {
            if (dir.x < 0 && Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                //code assumes that if 8o'clock exists, it will be in m1 or
                //m2
                StartMoveTo(pp, eighOclockIndex);
                return;
            }
        }

        Vector3 p1 = Pts[m1];
        Vector3 p2 = Pts[m2];
        Vector3 p0 = pp.gameObject.transform.localPosition;

        //no need to look at z parameter
        p1.z = p0.z;
        p2.z = p0.z;

        // m1 is chosen when stepping p0 by dir brings it closer to m1. Example: p0 (0,0), p1 (1,0)
        // and dir (0.5,0) give 1 > 0.25, so m1.
        Vector3 v1 = p0 - p1;
        Vector3 v2 = ( p0 + dir) - p1;
        if (v1.sqrMagnitude > v2.sqrMagnitude)
        {
            StartMoveTo(pp, m1);
        }
        else
        {
            StartMoveTo(pp, m2);
        }
    }

    void StartMoveTo(FountainPuzzlePiece pp, int position)
    {
        // For ring to ring moves the direction follows index order, with the 11 and 0 wrap set
        // explicitly; otherwise 11 to 0 would turn counter-clockwise.
        if (pp.position < twelveOclockIndex && position < twelveOclockIndex)
        {
            if (pp.position < position)
                bClockwise = true;
            else
                bClockwise = false;

            if (11 == pp.position && 0 == position)
                bClockwise = true;
            else if (0 == pp.position && 11 == position)
                bClockwise = false;

            RotationList = new List<FountainPuzzlePiece>();
            RotationList.Add(pp);
            // Position is updated when the animation starts, so PositionIsEmpty and CheckWin
            // already see the destination.
            pp.position = position;

            totalAngle = 0;
            bRotating = true;
        }
        else if (position >= twelveOclockIndex)
        {
            pp.position = position;
            // Moving into a side slot uses ExtraSlots[position - 12]; for example, 13 uses
            // ExtraSlots[1].
            m_mover = new MoveHelper(pp.gameObject, pp.gameObject.transform.localPosition, 
                ExtraSlots[position - twelveOclockIndex].gameObject.transform.localPosition, Duration);
        }
        else if (pp.position >= twelveOclockIndex)
        {
            // Leaving a side slot, ring targets 0, 4 and 8 use ExtraSlots 3, 4 and 5;
            // AvailableMoves offers only those targets from side slots.
            int pos = 3;
            if (0 == position)
                pos = 0;
            if (4 == position)
                pos = 1;
            if (8 == position)
                pos = 2;

            pp.position = position;
            m_mover = new MoveHelper(pp.gameObject, pp.gameObject.transform.localPosition,
                ExtraSlots[pos+ 3].gameObject.transform.localPosition, Duration);
        }
    }

    bool PositionIsEmpty(int pos)
    {
        // Negative positions count as occupied, so position 0 never offers -1.
        if (pos < 0)
            return false;
        foreach(FountainPuzzlePiece fp in PuzzlePiecesUnordered)
        {
            if ( fp.position == pos)
                return false; //Position is not empty
        }
        return true;
    }

    List <int> movelist = new List<int>(); //so we don't allocate this each time
    bool AvailableMoves(int position, List<int> moves)
    {
        moves.Clear();
        //only way to get to 12
        if (0 == position)
        {
            if (PositionIsEmpty(twelveOclockIndex))
                moves.Add(twelveOclockIndex);
            if (PositionIsEmpty(11))
                moves.Add(11);
        }
        if (4 == position && PositionIsEmpty(fourOclockIndex))
            moves.Add(fourOclockIndex);

        if (8 == position && PositionIsEmpty(eighOclockIndex))
            moves.Add(eighOclockIndex);

        // The ring wraps here: 11 reaches 0, and 10 through the block below.
        if (11 == position)
        {
            if (PositionIsEmpty(0))
                moves.Add(0);
            if (PositionIsEmpty(10))
                moves.Add(10);
        }

        if (position < 11)
        {
            if (PositionIsEmpty(position + 1))
                moves.Add(position + 1);
            if (PositionIsEmpty(position - 1))
                moves.Add(position - 1);
        }

        if (twelveOclockIndex == position)
        {
            if (PositionIsEmpty(0))
                moves.Add(0);
        }

        if (fourOclockIndex == position)
        {
            if (PositionIsEmpty(4))
                moves.Add(4);
        }

        if (eighOclockIndex == position)
        {
            if (PositionIsEmpty(8))
                moves.Add(8);
        }

        return (0 != moves.Count);
    }

    /// <summary>
    /// Called to finish an arrangement
    /// </summary>
    void DoneUpdate()
    {
        //check for win condition
        CheckWin();
    }

    void CheckWin()
    {
        // To win: sun at 6, listed moons on even positions, listed stars on odd positions, and no
        // piece in a side slot.
        foreach(FountainPuzzlePiece p in PuzzlePiecesUnordered)
        {
            if ( puzzle_piece_type.sun == p.ID)
            {
                if (6 != p.position)
                    return;
            }

            if (puzzle_piece_type.moon1 == p.ID ||
                puzzle_piece_type.moon2 == p.ID ||
                puzzle_piece_type.moon4 == p.ID ||
                puzzle_piece_type.moon3 == p.ID ||
                puzzle_piece_type.moon5 == p.ID)
            {
                if (0 != p.position % 2)
                    return;
            }

            if (puzzle_piece_type.star1 == p.ID ||
                puzzle_piece_type.star2 == p.ID ||
                puzzle_piece_type.star4 == p.ID ||
                puzzle_piece_type.star4 == p.ID ||
                puzzle_piece_type.star5 == p.ID)
            {
                if (1 != p.position % 2)
                    return;
            }

            // Side slots are rejected separately, because 12 and 14 pass the even test.
            if (p.position >= twelveOclockIndex)
                return;
        }

        //if you  made it here, you've won
        Won = true;
        Debug.Log("FountainPuzzleWin");
        // Start reads this flag, so the puzzle stays won on later loads.
        GameSave.SetChapterInt("fountain_puzzle_win", 1);
        Game.Win();
        ActionOnWin.RunAction();
        return;
    }

    /// <summary>
    /// Set all Game pieces to the Win condition.
    /// Note: contains magic numbers that match the fountain positions
    /// in the inspector.
    /// </summary>
    void Skip()
    {
        // Each piece is placed directly on its winning ring position, then CheckWin fires the win.
        if (!Won)
        {
            foreach(FountainPuzzlePiece fp in PuzzlePiecesUnordered)
            {
                switch (fp.ID)
                {
                    case puzzle_piece_type.sun:
                        fp.position = 6;
                        fp.transform.localPosition = Pts[6];
                        break;
                    case puzzle_piece_type.moon1:
                        fp.position = 0;
                        fp.transform.localPosition = Pts[0];
                        break;
                    case puzzle_piece_type.moon2:
                        fp.position = 2;
                        fp.transform.localPosition = Pts[2];
                        break;
                    case puzzle_piece_type.moon3:
                        fp.position = 4;
                        fp.transform.localPosition = Pts[4];
                        break;
                    case puzzle_piece_type.moon4:
                        fp.position = 8;
                        fp.transform.localPosition = Pts[8];
                        break;
                    case puzzle_piece_type.moon5:
                        fp.position = 10;
                        fp.transform.localPosition = Pts[10];
                        break;
                    case puzzle_piece_type.star1:
                        fp.position = 1;
                        fp.transform.localPosition = Pts[1];
                        break;
                    case puzzle_piece_type.star2:
                        fp.position = 3;
                        fp.transform.localPosition = Pts[3];
                        break;
                    case puzzle_piece_type.star3:
                        fp.position = 5;
                        fp.transform.localPosition = Pts[5];
                        break;
                    case puzzle_piece_type.star4:
                        fp.position = 7;
                        fp.transform.localPosition = Pts[7];
                        break;
                    case puzzle_piece_type.star5:
                        fp.position = 9;
                        fp.transform.localPosition = Pts[9];
                        break;
                    case puzzle_piece_type.star6:
                        fp.position = 11;
                        fp.transform.localPosition = Pts[11];
                        break;
                    default:
                        break;
                }
            }
            //force the win
            CheckWin();
            Won = true;
        }
    }
}
