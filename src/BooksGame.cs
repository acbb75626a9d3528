/*
 * Runs a book-rearranging puzzle. Start takes each book's position in the books array as its home
 * slot, records that slot's position, and then scrambles the books into the order given by
 * initialOrder. Each BooksGamePiece forwards taps to Click. The first tap selects a book, and if
 * the second tap lands on the empty gap, the book swaps slot and position with the gap. The puzzle
 * counts as solved when every book's SlotNum equals its BookNum, and after that Click ignores
 * further taps.
 */
using UnityEngine;

public class BooksGame : MonoBehaviour {
    int[] initialOrder;
    Vector3[] slotPositions;
    Vector3 emptyPosition;
    public BooksGamePiece[] books;
    bool bGameSolved;
    public BooksGamePiece emptyBook;
    BooksGamePiece selectedBook;
    public ActionOnHelper ActionOnWin;
    public MiniGame Game;
	// Use this for initialization
	void Start () {
        Game.Initialize(gameObject);
        // Entry n names the book moved into slot n, so book 8 takes slot 1's recorded position
        // while book 0 stays where it is.
        initialOrder = new int[] { 0, 8, 11, 6, 4, 14, 10, 3, 9, 17, 2, 15, 16, 5, 13, 12, 7, 1 };
        slotPositions = new Vector3[books.Length];
        for (int nIdx = 0; nIdx < books.Length; nIdx++) {
            books[nIdx].theGame = this;
            books[nIdx].SlotNum = nIdx;
            books[nIdx].BookNum = nIdx;
            slotPositions[nIdx] = books[nIdx].transform.localPosition;
        }
        for (int nIdx = 0; nIdx < initialOrder.Length; ++nIdx) {
            for (int nBookIdx = 0; nBookIdx < books.Length; nBookIdx++) {
                if (books[nBookIdx].BookNum == initialOrder[nIdx]) {
                    books[nBookIdx].SlotNum = nIdx;
                    books[nBookIdx].transform.localPosition = slotPositions[nIdx];
                }
            }
        }
        emptyBook.theGame = this;
        // The gap gets the slot and book number one past the last book, so Solved never compares
        // it with a book's home slot.
        emptyBook.SlotNum = books.Length;
        emptyBook.BookNum = books.Length;
        emptyPosition = emptyBook.transform.localPosition;
	}
    public void Click(BooksGamePiece book) {
        if(bGameSolved) {
            return;
        }
        if (selectedBook == null) {
            if (book != emptyBook) {
                selectedBook = book;
                selectedBook.SetDarkened(true);
            }
        }
        else {
            selectedBook.SetDarkened(false);
            // Only a move onto the gap counts; tapping a second book just clears the selection
            // without moving anything.
            if (book == emptyBook) {
                int OldSlot = selectedBook.SlotNum;
                Vector3 OldPosition = selectedBook.transform.localPosition;
                selectedBook.SlotNum = book.SlotNum;
                selectedBook.transform.localPosition = book.transform.localPosition;
                book.SlotNum = OldSlot;
                book.transform.localPosition = OldPosition;
                selectedBook = null;
                if (Solved()) {
                    Debug.Log("Solved!");
                    OnSolved();
                }
            }
            else {
                selectedBook = null;
            }
        }
    }
    bool Solved() {
        for (int i = 0; i < books.Length; i++) {
            if(books[i].SlotNum != books[i].BookNum) {
                return false;
            }
        }
        return true;
    }
    void OnSolved() {
        bGameSolved=true;
        Game.Win();
        ActionOnWin.RunAction();
    }
    /// <summary>
    /// Marks the game won first, then puts every book and the gap back at their recorded home
    /// positions.
    /// </summary>
    public void Skip() {
        OnSolved();
        for (int i = 0; i < books.Length ;i++){
            books[i].SlotNum = i;
            books[i].transform.localPosition = slotPositions[i];
        }
        emptyBook.SlotNum = books.Length;
        emptyBook.transform.localPosition = emptyPosition;
        
    }
}
