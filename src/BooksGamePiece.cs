/*
 * A tappable book piece: taps forward the piece to BooksGame.Click, and goOverlay's active state
 * shows whether the book is selected.
 */
using UnityEngine;

public class BooksGamePiece : EZSimpleHotSpot {
    public BooksGame theGame;
    int bookNum;
    int slotNum;
    public GameObject goOverlay;
    protected override bool ClickActionSubclass(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            theGame.Click(this);
        }
        return false;
    }
    public void SetDarkened(bool b) {
        goOverlay.active = b;
    }
    public int BookNum {
        get { return bookNum; }
        set { bookNum = value; }
    }
    public int SlotNum {
        get { return slotNum; }
        set { slotNum = value; }
    }
}
