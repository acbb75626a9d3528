/*
 * A grid spot that forwards every pointer event it receives, not only taps, to Ch7RunesGame.Click.
 */
using UnityEngine;

public class Ch7RunesHotSpot : EZSimpleHotSpot
{
    public int CurrentTile;
    public int GridIndex;
    public Ch7RunesGame Game;

    protected override bool  ClickActionSubclass(ref POINTER_INFO ptr)
    {
        Game.Click(this);
        return false;
    }
}
