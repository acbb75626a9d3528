/*
 * A drop target board divided into NumRows by NumColumns cells. Start caches the cell size from
 * the board's collide box. OnDraggerDrop turns a dropped piece's position into a row and column
 * and passes them to NumbersGame.TryPlacePiece. Snap and GetSlotMiddle then move the piece so that
 * the centre of its upper-left cell sits on a chosen cell's centre.
 */
using UnityEngine;

public class NumbersGameHotSpot : EZSimpleHotSpot {
    public NumbersGame theGame;
    public int NumRows;
    public int NumColumns;

    float RowStep;
    float ColumnStep;
    Rect rcBox;

    // Use this for initialization
    void Start () {
        rcBox = Utils.GetCollideBox(gameObject);

        RowStep = rcBox.height/NumRows;
        ColumnStep = rcBox.width/NumColumns;
    }
    void OnDraggerDrop(DraggingParams parms) {
        rcBox = Utils.GetCollideBox(gameObject);
        NumbersGamePiece piece = parms.dragObject.GetComponent<NumbersGamePiece>();
        Rect rcPiece = Utils.GetCollideBox(piece.gameObject);

        // This point is the centre of the piece's upper-left cell; rows are counted downward from
        // the board's top edge (yMax).
        float X = rcPiece.xMin + ColumnStep/2;
        float Y = rcPiece.yMax - RowStep/2;

        int Column = (int)((X - rcBox.xMin)/ColumnStep);
        int Row = (int)((rcBox.yMax-Y)/RowStep);
        // Drops whose sample point lands outside the grid are ignored.
        if(Row >= 0 && Column >= 0 && Row < NumRows && Column < NumColumns) {
            Debug.Log("Try Place Piece"+Row+" "+Column);
            theGame.TryPlacePiece(this, parms.dragObject, Row, Column);
        }
    }
    public float GetColumnOffset(NumbersGamePiece piece) {
        return piece.GetUpperLeftColumn()*ColumnStep + ColumnStep/2;
    }
    public void Snap(NumbersGamePiece piece, int row, int column) {
        Debug.Log("Snap "+row+" "+column);
        Vector2 middle = GetSlotMiddle(piece, row, column);
        Rect rcPiece = Utils.GetCollideBox(piece.gameObject);
        float X = rcPiece.xMin + ColumnStep/2;
        float Y = rcPiece.yMax - RowStep/2;
        Vector3 pos = piece.transform.position;
        // Keeps the piece's offset from its upper-left cell centre, so that centre lands on the
        // slot middle.
        pos.x = middle.x + (pos.x - X);
        pos.y = middle.y - (Y-pos.y);
        pos.z += 1;
        piece.transform.position = pos;
    }
    Vector2 GetSlotMiddle(NumbersGamePiece piece, int row, int column) {
        Debug.Log("Box"+rcBox+" "+ColumnStep+RowStep);

        float x = rcBox.xMin + column*ColumnStep;
        float y = rcBox.yMax - row*RowStep;
        x += ColumnStep/2;
        y -= RowStep/2;
        return new Vector2(x,y);
    }

    // Update is called once per frame
    void Update () {
        
    }
}
