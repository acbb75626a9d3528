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
        if(PrevClick == -1)
        {
            PrevClick = piece.GridIndex;
        }
        else if (PrevClick != piece.GridIndex)
        {
            int NewTile = piece.GridIndex;
            int TempChange = HotSpots[PrevClick].CurrentTile;
            int MoveTo = HotSpots[NewTile].CurrentTile;
            TileImages[TempChange].transform.position = HotSpots[NewTile].transform.position;
            TileImages[MoveTo].transform.position = HotSpots[PrevClick].transform.position;

            HotSpots[NewTile].CurrentTile = TempChange;
            HotSpots[PrevClick].CurrentTile = MoveTo;

            PrevClick = -1;
            CheckWin();
        }
    }
    void CheckWin()
    {
        for (int i = 0; i < HotSpots.Length; ++i)
        {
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
