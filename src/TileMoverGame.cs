/*
 * Runs a 6×6 tile-stacking puzzle. Start spawns a blank base tile at layer 0 in every cell, with
 * stacks of blue, white and orange tiles above it. Each spawned TileMoverHotSpot is linked to its
 * TilePosition, and only the layered tiles are collected in GameObjs. Taps arrive through Click:
 * the first picks up the top tile of a cell and fades it, and the second drops it onto another
 * cell's stack. After every tap, CheckWin compares the count of each required colour in each cell
 * against the Wins table and reports a match to MiniGame and ActionOnWin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one tile's cell and stack layer. The same instance is held by the tile's hot spot and
/// rewritten in place by Move and Skip.
/// </summary>
[System.Serializable]
public class TilePosition { 
    public int Row;
    public int Columm;
    public int Layer;

    public GameObject gameObject;
    public tile_type type;
   

    /// <summary>
    /// Read-only alias of the Columm field; code that changes the column writes Columm directly.
    /// </summary>
    public int Column {
        get {
            return Columm;
        }
    }

    public TilePosition(int row, int column, int layer,tile_type tt) {

        Row = row;
        Columm = column;
        Layer = layer;
        type = tt;
    }
}

/// <summary>
/// One cell of the target layout, which must end up holding exactly Count tiles of type;
/// workingCount is scratch space that CheckWin and Skip reset and refill.
/// </summary>
public class tile_game_win {

    public int Row;
    public int Column;
    public tile_type type;
    public int Count;
    public int workingCount;

    public tile_game_win(int row, int col, int count, tile_type tt) {

        Row = row;
        Column = col;
        type = tt;
        Count = count;
    }
}

public class TileMoverGame : MonoBehaviour 
{
    public GameObject orangeTile;
    public GameObject whiteTile;
    public GameObject blueTile;
    public GameObject blank;
    public GameObject _00;
    public GameObject _05;
    public GameObject _50;
    public GameObject _55;
    public AudioClip tileClick;
    /// <summary>
    /// Holds only tiles above layer 0. The blank base tiles are clickable but never listed here, so
    /// they are never moved, counted toward a win or picked by ValidateMove as a cell's top tile.
    /// </summary>
    private List<TileMoverHotSpot> GameObjs = new List<TileMoverHotSpot>();
    public ActionOnHelper ActionOnWin;
    /// <summary>
    /// Local-position step between adjacent rows and columns, derived in Start from the corner
    /// markers.
    /// </summary>
    Vector3 rowDim;
    Vector3 columnDim;
    /// <summary>
    /// Upward shift in local y applied per stack layer by GetTilePosition.
    /// </summary>
    public float LayerOffset = 0.2f;

    /// <summary>
    /// Tile picked up by the first tap, or null while nothing is selected.
    /// </summary>
    TileMoverHotSpot oldHotSpot;

    private List<tile_game_win> Wins;

    public MiniGame Game;
    
    /// <summary>
    /// For each target cell, counts the tiles there that have the target type, and stops at the
    /// first cell whose count differs. Tiles of other types in a cell are not checked. Example:
    /// cell (0,0) needs 3 blue, so two or four blue tiles there block the win.
    /// </summary>
    private void CheckWin() {

        make_win();

        foreach (var position in Wins) {

            position.workingCount = 0;
        }

        foreach (var piece in GameObjs) {

            foreach (var position in Wins){

                // A tile counts when its row, column and type all match; its layer is ignored.
                if (piece.Position.Row == position.Row && piece.Position.Column == position.Column && piece.Position.type == position.type) {
                    position.workingCount++;
                }
            }
        }

        foreach (var position in Wins) {

            if(position.workingCount != position.Count) {
                return;
            }
        }

        Debug.Log("TileGame Win");
        Game.Win();
        ActionOnWin.RunAction();

    }

    /// <summary>
    /// Solves the puzzle directly. Each tile takes the first target cell of its type that still has
    /// room and is stacked at layer workingCount + 1, so a 3-blue cell is filled at layers 1, 2 and
    /// 3. A tile whose type has no room left keeps its place. The counts are zeroed again before
    /// CheckWin recounts the result.
    /// </summary>
    private void Skip() {
        make_win();

        foreach (var position in Wins) {

            position.workingCount = 0;
        }

        foreach (var piece in GameObjs) {

            var ptt = piece.Position.type;

            Debug.Log("type tt" + ptt);
            foreach (var position in Wins) {

                // Wins is scanned in its fixed order, so earlier cells of a type fill completely
                // before later ones.
                if(position.type == ptt && position.workingCount < position.Count) {

                    piece.Position.Row = position.Row;
                    piece.Position.Columm = position.Column;
                    piece.Position.Layer = position.workingCount + 1;
                    piece.gameObject.transform.localPosition = GetTilePosition(piece.Position);
                    position.workingCount++;
                    break;
                }
            
            }
        }

        foreach (var position in Wins) {

            position.workingCount =0;
        }
        CheckWin();
    }

    /// <summary>
    /// Builds the 36-entry target table only once; Wins stays null until the first CheckWin or
    /// Skip. The counts add up to 64, the same number of coloured tiles that Start spawns.
    /// </summary>
    private void make_win() {

        if(Wins == null){

            Wins = new List<tile_game_win>();

            // The pattern is mirrored left to right and top to bottom; for example, (0,0) and
            // (5,5) both need 3 blue.
            Wins.Add(new tile_game_win(0,0,3, tile_type.blue));
            Wins.Add(new tile_game_win(0,1,1, tile_type.white));
            Wins.Add(new tile_game_win(0,2,1, tile_type.orange));
            Wins.Add(new tile_game_win(0,3,1, tile_type.orange));
            Wins.Add(new tile_game_win(0,4,1, tile_type.white));
            Wins.Add(new tile_game_win(0,5,3, tile_type.blue));

            Wins.Add(new tile_game_win(1,0,1, tile_type.white));
            Wins.Add(new tile_game_win(1,1,2, tile_type.orange));
            Wins.Add(new tile_game_win(1,2,2, tile_type.blue));
            Wins.Add(new tile_game_win(1,3,2, tile_type.blue));
            Wins.Add(new tile_game_win(1,4,2, tile_type.orange));
            Wins.Add(new tile_game_win(1,5,1, tile_type.white));

            Wins.Add(new tile_game_win(2,0,1, tile_type.orange));
            Wins.Add(new tile_game_win(2,1,2, tile_type.blue));
            Wins.Add(new tile_game_win(2,2,3, tile_type.white));
            Wins.Add(new tile_game_win(2,3,3, tile_type.white));
            Wins.Add(new tile_game_win(2,4,2, tile_type.blue));
            Wins.Add(new tile_game_win(2,5,1, tile_type.orange));

            Wins.Add(new tile_game_win(3,0,1, tile_type.orange));
            Wins.Add(new tile_game_win(3,1,2, tile_type.blue));
            Wins.Add(new tile_game_win(3,2,3, tile_type.white));
            Wins.Add(new tile_game_win(3,3,3, tile_type.white));
            Wins.Add(new tile_game_win(3,4,2, tile_type.blue));
            Wins.Add(new tile_game_win(3,5,1, tile_type.orange));

            Wins.Add(new tile_game_win(4,0,1, tile_type.white));
            Wins.Add(new tile_game_win(4,1,2, tile_type.orange));
            Wins.Add(new tile_game_win(4,2,2, tile_type.blue));
            Wins.Add(new tile_game_win(4,3,2, tile_type.blue));
            Wins.Add(new tile_game_win(4,4,2, tile_type.orange));
            Wins.Add(new tile_game_win(4,5,1, tile_type.white));

            Wins.Add(new tile_game_win(5,0,3, tile_type.blue));
            Wins.Add(new tile_game_win(5,1,1, tile_type.white));
            Wins.Add(new tile_game_win(5,2,1, tile_type.orange));
            Wins.Add(new tile_game_win(5,3,1, tile_type.orange));
            Wins.Add(new tile_game_win(5,4,1, tile_type.white));
            Wins.Add(new tile_game_win(5,5,3, tile_type.blue));
        }
    }
	/// <summary>
	/// rowDim and columnDim are set first because GetTilePosition uses them for every tile placed
	/// below.
	/// </summary>
	void Start ()
	{
        Game.Initialize(gameObject);

        // Dividing by 5 makes row 5 land on _50 and column 5 on _05 in GetTilePosition, before its
        // y and z adjustments. For example, _00 at (0,0,0) and _50 at (0,-10,0) give rowDim
        // (0,-2,0).
        rowDim = (_50.transform.localPosition - _00.transform.localPosition)/5;
	    columnDim = (_05.transform.localPosition - _00.transform.localPosition)/5;
	    // One entry per spawned tile: every cell gets a layer-0 empty base and coloured tiles from
	    // layer 1 up; some cells in rows 3 to 5 start with a single coloured tile.
	    List<TilePosition> TilePositions = new List<TilePosition>();
	    TilePositions.Add(new TilePosition(0,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,0,1, tile_type.blue));
        TilePositions.Add(new TilePosition(0,0,2, tile_type.blue));


	    TilePositions.Add(new TilePosition(0,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,1,1, tile_type.blue));
        TilePositions.Add(new TilePosition(0,1,2, tile_type.white));

	    TilePositions.Add(new TilePosition(0,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,2,1, tile_type.blue));
        TilePositions.Add(new TilePosition(0,2,2, tile_type.orange));

	    TilePositions.Add(new TilePosition(0,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,3,1, tile_type.blue));
        TilePositions.Add(new TilePosition(0,3,2, tile_type.orange));

        TilePositions.Add(new TilePosition(0,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,4,1, tile_type.orange));
        TilePositions.Add(new TilePosition(0,4,2, tile_type.blue));

	    TilePositions.Add(new TilePosition(0,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(0,5,1, tile_type.orange));
        TilePositions.Add(new TilePosition(0,5,2, tile_type.blue));

        TilePositions.Add(new TilePosition(1,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,0,1, tile_type.blue));
        TilePositions.Add(new TilePosition(1,0,2, tile_type.white));

        TilePositions.Add(new TilePosition(1,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,1,1, tile_type.blue));
        TilePositions.Add(new TilePosition(1,1,2, tile_type.white));

        TilePositions.Add(new TilePosition(1,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,2,1, tile_type.blue));
        TilePositions.Add(new TilePosition(1,2,2, tile_type.blue));

        TilePositions.Add(new TilePosition(1,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,3,1, tile_type.white));
        TilePositions.Add(new TilePosition(1,3,2, tile_type.white));

        TilePositions.Add(new TilePosition(1,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,4,1, tile_type.white));
        TilePositions.Add(new TilePosition(1,4,2, tile_type.blue));

        TilePositions.Add(new TilePosition(1,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(1,5,1, tile_type.orange));
        TilePositions.Add(new TilePosition(1,5,2, tile_type.white));

        TilePositions.Add(new TilePosition(2,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,0,1, tile_type.orange));
        TilePositions.Add(new TilePosition(2,0,2, tile_type.blue));

        TilePositions.Add(new TilePosition(2,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,1,1, tile_type.white));
        TilePositions.Add(new TilePosition(2,1,2, tile_type.blue));

        TilePositions.Add(new TilePosition(2,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,2,1, tile_type.orange));
        TilePositions.Add(new TilePosition(2,2,2, tile_type.blue));

        TilePositions.Add(new TilePosition(2,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,3,1, tile_type.white));
        TilePositions.Add(new TilePosition(2,3,2, tile_type.blue));

        TilePositions.Add(new TilePosition(2,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,4,1, tile_type.white));
        TilePositions.Add(new TilePosition(2,4,2, tile_type.white));

        TilePositions.Add(new TilePosition(2,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(2,5,1, tile_type.blue));
        TilePositions.Add(new TilePosition(2,5,2, tile_type.orange));

        TilePositions.Add(new TilePosition(3,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,0,1, tile_type.orange));

        TilePositions.Add(new TilePosition(3,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,1,1, tile_type.orange));
        TilePositions.Add(new TilePosition(3,1,2, tile_type.blue));

        TilePositions.Add(new TilePosition(3,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,2,1, tile_type.blue));
        TilePositions.Add(new TilePosition(3,2,2, tile_type.blue));

        TilePositions.Add(new TilePosition(3,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,3,1, tile_type.blue));
        TilePositions.Add(new TilePosition(3,3,2, tile_type.white));

        TilePositions.Add(new TilePosition(3,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,4,1, tile_type.white));
        TilePositions.Add(new TilePosition(3,4,2, tile_type.blue));

        TilePositions.Add(new TilePosition(3,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(3,5,1, tile_type.white));
        TilePositions.Add(new TilePosition(3,5,2, tile_type.white));

        TilePositions.Add(new TilePosition(4,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,0,1, tile_type.blue));

        TilePositions.Add(new TilePosition(4,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,1,1, tile_type.orange));

        TilePositions.Add(new TilePosition(4,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,2,1, tile_type.orange));

        TilePositions.Add(new TilePosition(4,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,3,1, tile_type.orange));
        TilePositions.Add(new TilePosition(4,3,2, tile_type.blue));

        TilePositions.Add(new TilePosition(4,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,4,1, tile_type.white));
        TilePositions.Add(new TilePosition(4,4,2, tile_type.blue));

        TilePositions.Add(new TilePosition(4,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(4,5,1, tile_type.blue));
        TilePositions.Add(new TilePosition(4,5,2, tile_type.white));

        TilePositions.Add(new TilePosition(5,0,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,0,1, tile_type.white));
        TilePositions.Add(new TilePosition(5,1,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,1,1, tile_type.white));

        TilePositions.Add(new TilePosition(5,2,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,2,1, tile_type.blue));

        TilePositions.Add(new TilePosition(5,3,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,3,1, tile_type.orange));

        TilePositions.Add(new TilePosition(5,4,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,4,1, tile_type.orange));
        TilePositions.Add(new TilePosition(5,4,2, tile_type.blue));

        TilePositions.Add(new TilePosition(5,5,0, tile_type.empty));
        TilePositions.Add(new TilePosition(5,5,1, tile_type.orange));
        TilePositions.Add(new TilePosition(5,5,2, tile_type.white));
        
        // num is appended to each clone's name so the logs in validate_tiles can tell tiles apart.
        int num = 0;
	    foreach(TilePosition tp in TilePositions)
	    {
	        tp.gameObject = CreateTileGO(tp.type);
	        tp.gameObject.name += num;
	        tp.gameObject.transform.localPosition = GetTilePosition(tp);
	        // The hot spot keeps a reference to this TilePosition, so later changes made through
	        // the hot spot also change this entry.
	        tp.gameObject.GetComponent<TileMoverHotSpot>().Position = tp;
	        tp.gameObject.GetComponent<TileMoverHotSpot>().theGame = this;
            if (tp.Layer != 0) {
                GameObjs.Add(tp.gameObject.GetComponent<TileMoverHotSpot>());
            }
            num++;

	    }
	    validate_tiles();
	}

    /// <summary>
    /// Logs each pair of movable tiles that share a world position or, failing that, the same row,
    /// column and layer. Each pair is logged twice, once from each side. The method only writes to
    /// the log and changes no state.
    /// </summary>
    void validate_tiles() {
        foreach (var one in GameObjs) {
            foreach (var two in GameObjs) {
                if (two != one  ) {
                    if(one.gameObject.transform.position == two.gameObject.transform.position) {
                        Debug.Log("Tile Position Dup: " + two.gameObject.name + ","
                            + one.gameObject.name);
                    }
                    else if (one.Position.Columm == two.Position.Column
                            && one.Position.Row == two.Position.Row
                            && one.Position.Layer == two.Position.Layer) {
                        Debug.Log("Tile Position Dup Row/Column/Layer: " + two.gameObject.name + ","
                            + one.gameObject.name + "{" + one.Position.Row + ","
                            + one.Position.Column + "," + one.Position.Layer + "}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the highest tile in the tapped tile's cell, so a tap anywhere on a stack, including
    /// its blank base, acts on the top tile. Example: tapping a layer-1 tile under a layer-2 tile
    /// returns the layer-2 tile.
    /// </summary>
    TileMoverHotSpot ValidateMove(TileMoverHotSpot tm) {
        foreach (var hotspot in GameObjs) {
            if(hotspot.Position.Columm == tm.Position.Column &&
           hotspot.Position.Row == tm.Position.Row &&
           tm.Position.Layer < hotspot.Position.Layer)
            {
                tm = hotspot;
            }
        }
        return tm;
    }
    public void Click(TileMoverHotSpot tm)
    {
        tm = ValidateMove(tm);
        // On the second tap, the held tile goes onto the target stack unless that stack already
        // reaches layer 3, which caps stacks at three coloured tiles. On a full stack nothing
        // happens and the tile stays selected.
        if(oldHotSpot != null && tm.Position.Layer != 3)
        {
            Move(oldHotSpot, tm);
            Camera.main.audio.PlayOneShot(tileClick);
            oldHotSpot = null;

            validate_tiles();
        }
        else if(oldHotSpot == null && tm.Position.Layer != 0)
        {
            // The first tap picks up the cell's top coloured tile, and a blank base at layer 0
            // cannot be picked up. The selection is shown by setting the material's alpha to 0.5.
            oldHotSpot = tm;
            if (tm.renderer != null) {
                Color color = tm.renderer.material.color;
                tm.renderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, 0.5f));
            }
        }
        // CheckWin runs after every tap, including taps that only select a tile or do nothing.
        CheckWin();
    }
    /// <summary>
    /// Stacks oldPos one layer above newPos, which ValidateMove made the top tile of its cell, then
    /// restores full alpha. When both are the same tile, it only clears the fade, so a second tap
    /// on the held tile cancels the selection. The tile's former cell keeps its other tiles at
    /// their layers.
    /// </summary>
    void Move(TileMoverHotSpot oldPos, TileMoverHotSpot newPos) {
        if (oldPos != newPos) {
            oldPos.Position.Row = newPos.Position.Row;
            oldPos.Position.Columm = newPos.Position.Columm;
            oldPos.Position.Layer = newPos.Position.Layer + 1;
            oldPos.transform.localPosition = GetTilePosition(oldPos.Position);
        }

        var color = oldPos.renderer.material.color;
        oldPos.renderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, 1));
    }

    /// <summary>
    /// Clones the prefab that matches the type under the prefab's own parent; for a type with no
    /// matching branch it returns null.
    /// </summary>
    GameObject CreateTileGO(tile_type tl)
    {
        GameObject tile = null;
        GameObject template = null;
        if (tl == tile_type.blue) {
            template = blueTile;
        }
        else if(tl == tile_type.white) {
            template = whiteTile;
        }
        else if (tl == tile_type.orange) {
            template = orangeTile;
        }
        else if (tl == tile_type.empty) {
            template = blank;
        }
        if (template != null) {
            tile = (GameObject)Instantiate(template);
            tile.transform.parent = template.transform.parent;
        }
        return tile; 
    }
    /// <summary>
    /// Maps a cell and layer to a local position: _00 plus the row and column steps, raised in y by
    /// Layer × LayerOffset. The z value is replaced, not offset: it drops by 2 per row and 1 per
    /// layer and rises by a third per column. Example: row 1, column 3, layer 2 gives z = -1 + (-2
    /// + 1 - 2) = -4.
    /// </summary>
    Vector3 GetTilePosition(TilePosition tp)
    {
        Vector3 position = _00.transform.localPosition;
        position += rowDim*tp.Row;
        position += columnDim*tp.Column;
        position.y += (tp.Layer * LayerOffset);
        position.z = -1 + (-(float)tp.Row * 2 + (float)tp.Column / 3 - (float)tp.Layer);
        
        return position;
    }
}
