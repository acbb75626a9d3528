/*
 * Runs a sliding-tile grid. Chits holds the grid as row * nColumns + column, and a null entry
 * marks the open slot. TryMove moves a chit only when it sits right next to the open slot. It
 * updates the array and the chit's Position at once, while a MoveHelper slides the object over
 * SlideDuration. A win means Chits matches Solution entry by entry, or, in the card variant, the
 * corners hold chits from Cardsliders and the center is empty. SetToSolution moves every chit
 * straight into its solved place.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderGame : MonoBehaviour
{
    public MiniGame Game;

    public int nRows = 3;
    public int nColumns = 3;
    public SliderChit[] Chits;
    public SliderChit[] Solution;
    float dx,
          dy,
          SlideDuration = 0.25f; //duration of chit slide.
    MoveHelper mover;

    public SliderChit[] Cardsliders;  //for the card trick sub-game
    public AudioClip chitSlide;
    
	// Update is called once per frame
	void Update () 
    {
        // Update advances the current slide each frame and drops the mover once it reports done.
        if (null != mover &&
            mover.Update())
            mover = null;
	}

    public ActionOnHelper ActionOnWin;
    void Start()
    {
        Game.Initialize(gameObject);

        //find 2 ajacent chits and compute a horizontal and vertical delta.
        for (int i = 0; i < nColumns - 1; ++i)
        {
            // Uses the first pair of chits side by side in row 0. If there is none, dx stays 0.
            if (null != Chits[i] && null != Chits[i + 1])
            {
                dx = Chits[i + 1].gameObject.transform.position.x - Chits[i].gameObject.transform.position.x;
                break;
            }
        }

        for (int i = 0; i < nColumns; i++)
        {
            // Uses the first column with chits in both row 0 and row 1.
            if (null != Chits[i] && null != Chits[i + nColumns])
            {
                dy = Chits[i + nColumns].gameObject.transform.position.y - Chits[i].gameObject.transform.position.y;
                break;
            }
        }
        // A game already won is laid out in its solved state on load.
        if (Game.bWon)
            SetToSolution();

        Debug.Log("Slider Game dx " + dx + " dy " + dy);
    }

    void CheckWin()
    {
        // The card variant skips the Solution comparison and relies only on CheckEyeWin.
        if (0 == Cardsliders.Length)  //not card trick sub-game
        {
            for (int i = 0; i < Chits.Length; i++)
            {
                if (Chits[i] != Solution[i])
                    return;
            }
        }

        if (CheckEyeWin())  //could be the eye sub-game
        {
            Debug.Log("TryWin: Win");
            Game.Win();
            ActionOnWin.RunAction();
        }
    }

    bool CheckEyeWin()
        {
        // The normal game has no card rule, so this check passes.
        if (0 == Cardsliders.Length)
            return true;

        //solution here is a list of chits that should be cardsliders
        List<SliderChit> c = new List<SliderChit>();
        // Indices 0, 2, 6 and 8 are the corners, and index 4 is the center, of a 3-column, 3-row
        // grid.
        c.Add(Chits[0]);
        c.Add(Chits[2]);
        c.Add(Chits[6]);
        c.Add(Chits[8]);

        if (null != Chits[4])
            return false;

        foreach (SliderChit s in c)
        {
            bool b= false;
            foreach(SliderChit cs in Cardsliders)
            {
                if(cs == s)
                    b=true;
            }
            if( !b)
                return false;
        }
        return true;
        }


    ChitPosition GetOpenSlot()
    {
        int i = 0;
        int column = 0;
        int row = 0;

        // Walks the grid in index order while tracking row and column. The first null entry gives
        // the open slot.
        for (i = 0; i < Chits.Length; ++i)
        {
            if (null == Chits[i])
            {
                return new ChitPosition(row, column);
            }
            ++column;
            if (column >= nColumns)
            {
                column = 0;
                ++row;
            }
        }
        return new ChitPosition(0, 0); //the game has been won
    }

    public void TryMove(SliderChit theChit)
    {
        // Once the game is won, further moves are ignored.
        if (Game.bWon)
            return;

        ChitPosition openSlot = GetOpenSlot();
          Debug.Log("TryMove Open Slot " + openSlot.Row + " " + openSlot.Column);
        Debug.Log("From  Slot " + theChit.Position.Row + " " + theChit.Position.Column);
        // For example, with the open slot at (1,1), a chit at (0,1) can move there, but one at
        // (0,0) cannot.
        if (theChit.Position.CanMoveTo(openSlot))
        {
            Move(theChit, openSlot);
            Camera.main.audio.PlayOneShot(chitSlide);
            CheckWin();
        }
    }

    /// <summary>
    /// Set each chit in the solution configuration
    /// If the chit is at the wrong location already, move it into place.
    /// </summary>
    public void SetToSolution()
    {
        // Finishes any slide in progress before the offsets below are applied.
        if (null != mover)
            mover.Finish();
        for (int i = 0; i < Chits.Length; ++i)
            Chits[i] = Solution[i];

        int row = 0;
        int column = 0;
        for (int i = 0; i < Chits.Length; ++i)
        {
            if (null != Chits[i])
            {
                // Shifts a chit by the grid offset from its recorded Position, with no animation.
                // For example, going from (0,1) to (1,1) moves it by dy in y.
                if (Chits[i].Position.Row != row || Chits[i].Position.Column != column)
                {
                    ChitPosition c = new ChitPosition(row, column);
                    Chits[i].transform.localPosition += c.GetVectorFrom(Chits[i].Position,
                        dx, dy);
                    Chits[i].Position = c;
                }
            }
            ++column;
            if (column >= nColumns)
            {
                column = 0;
                ++row;
            }
        }
    }

    /// <summary>
    /// Forces the solved layout, then runs the normal win check.
    /// </summary>
    public void SkipGame()
    {
        SetToSolution();   //sets all chits to their solution positions
        CheckWin();
    }

    public void Skip()
    {
        SkipGame();
    }

    //move theChit to cp.
    void Move(SliderChit theChit, ChitPosition cp)
    {
        // Only one slide runs at a time, so an earlier slide is finished first.
        if (null != mover)
            mover.Finish();
        Debug.Log("Move CHit");
        // For example, row 1, column 2 in 3 columns gives index 5.
        int fromIndex = theChit.Position.Row * nColumns + theChit.Position.Column;
        int toIndex = cp.Row * nColumns + cp.Column;

        Chits[toIndex] = theChit;
        Chits[fromIndex] = null;

        // The offset must be taken before Position is overwritten, because GetVectorFrom reads the
        // old position.
        Vector3 mv = cp.GetVectorFrom(theChit.Position, dx, dy);
        Debug.Log("SliderGame: Move By " + mv);
        mover = new MoveHelper(theChit.gameObject, theChit.transform.localPosition, theChit.transform.localPosition + mv, SlideDuration);
        theChit.Position = cp;
    }

    public void SizeGame()
    {
        // Scales the whole game to 85% on every axis.
        Vector3 v = new Vector3(0.85f, 0.85f, 0.85f);
        gameObject.transform.localScale = v;
    }

}

[System.Serializable]
public class ChitPosition
{
    public ChitPosition() { Column = Row = 0; }
    public ChitPosition(int _row, int _column)
    {
        Row = _row;
        Column = _column;
    }

    public int Row;
    public int Column;

    /// <summary>
    /// True only for one step along a row or a column. Diagonal moves and the same position both
    /// return false.
    /// </summary>
    public bool CanMoveTo(ChitPosition dest)
    {
        if (Row == dest.Row && (System.Math.Abs(Column - dest.Column) == 1))
            return true;
        if (Column == dest.Column && (System.Math.Abs(Row - dest.Row) == 1))
            return true;
        return false;
    }

    /// <summary>
    /// Compute the vector from src to this.
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dx"></param>
    /// <param name="dy"></param>
    /// <returns></returns>
    public Vector3 GetVectorFrom(ChitPosition src, float dx, float dy)
    {
        Vector3 v;
        // For example, going from (0,1) to (1,1) with dx 2 and dy -2 gives (0, -2, 0).
        v.x = dx * (Column - src.Column);
        v.y = dy * (Row - src.Row);
        v.z = 0;

        return v;
    }
}
