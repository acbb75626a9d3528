/*
 * Runs a rune tile-swapping puzzle. Each hot spot stores the index of the tile image shown on it,
 * and Start moves those images onto their spots and links each spot back to this game. Click swaps
 * the tiles of two spots on a pair of taps on different spots. The puzzle is won when every hot
 * spot's CurrentTile equals the matching Win entry, and the win is reported to MiniGame and
 * ActionOnWin.
 */
using UnityEngine;

public class Ch7RunesGame : MonoBehaviour
{
    public GameObject[] TileImages;
    public Ch7RunesHotSpot[] HotSpots;
    public int[] Win;
    public int PrevClick = -1;
    public ActionOnHelper ActionOnWin;

    public MiniGame Game;

    // Use this for initialization
    void Start ()
    {
        Game.Initialize(gameObject);
        int i = 0;
        foreach (Ch7RunesHotSpot o in HotSpots)
        {
            o.GridIndex = i;
            TileImages[o.CurrentTile].transform.position = HotSpots[i].transform.position;
            o.Game = this;
            ++i;
        }
    }

    public void Click(Ch7RunesHotSpot piece)
    {
        Debug.Log("In Click event");
        // PrevClick is -1 while no spot is selected; tapping the selected spot again leaves it
        // selected.
        if(PrevClick == -1)
        {
            PrevClick = piece.GridIndex;
        }
        else if (PrevClick != piece.GridIndex)
        {
            // The images and the CurrentTile indices are both swapped, so the on-screen layout and
            // the state that CheckWin reads stay in step.
            int newIndex = piece.GridIndex;
            int prevTile = HotSpots[PrevClick].CurrentTile;
            int newTile = HotSpots[newIndex].CurrentTile;
            TileImages[prevTile].transform.position = HotSpots[newIndex].transform.position;
            TileImages[newTile].transform.position = HotSpots[PrevClick].transform.position;

            HotSpots[newIndex].CurrentTile = prevTile;
            HotSpots[PrevClick].CurrentTile = newTile;

            PrevClick = -1;
            CheckWin();
        }
    }
    void CheckWin()
    {
        for (int i = 0; i < HotSpots.Length; ++i)
        {
            // Win is indexed per hot spot, so it needs at least as many entries as HotSpots.
            if (Win[i] != HotSpots[i].CurrentTile)
            {
                Debug.Log("Check win tile " + i + "got " + HotSpots[i].CurrentTile);
                return;
            }
        }
        Debug.Log("C7runegame: win");
        Game.Win();
        ActionOnWin.RunAction();
    }
    void Skip() {
        Game.Win();
        ActionOnWin.RunAction();
    }
}
