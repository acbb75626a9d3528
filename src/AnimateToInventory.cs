/*
 * Moves an object into the inventory, optionally fading another object and running a particle
 * trail along the same path, then reports completion to the InventoryController. The owner calls
 * OnUpdate every frame. Each call steps the fader, the particles and the main move. When the move
 * ends, OnUpdate stops particle emission, calls InventoryAnimationDone once and starts a
 * ten-second wind-down. OnUpdate returns true only after that wind-down, once the particle object
 * is destroyed, so the owner can then drop the instance.
 */
using UnityEngine;

public class AnimateToInventory : AnimateFromTo
{
    public AnimateToInventory(
        InventoryController cntrl,
        InvItem theItem,
        GameObject obj,
        GameObject fadeObj,
        GameObject particleObj,
        Inventory_Items_t invItem,
        Vector3 from, Vector3 to,
        float delay, float duration, int returnToSlot,
        bool bFadeOutObj,
        float xOffset)
        : base(obj, from, to, delay, duration, xOffset, false)
    {
        m_item = theItem;
        m_retSlot = returnToSlot;
        m_cntrl = cntrl;
        m_invItem = invItem;

        // Only the local copy is shifted, and base has already received the unshifted value; the
        // particles start from the shifted one, e.g. from.x 5 with xOffset 2 starts them at x 3.
        from.x -= xOffset;

        Debug.Log("AnimateToInventory"+m_from+" To "+m_to);

        // A fader is created only when fading is requested and fadeObj has a renderer; otherwise
        // there is nothing to step.
        if( bFadeOutObj && fadeObj != null && fadeObj.renderer != null)
           m_itemToInventoryFader = new FadeOut( fadeObj, delay, true, false, null, -1 );
        if( particleObj != null )
        {
            particleObj.particleEmitter.emit = true;
            particleObj.transform.position = from;
            m_particleAnim = new AnimateFromTo( particleObj, from, to, delay, duration);
        }
    }

    public InvItem InventoryItem
    {
        get { return m_item; }
    }

    public bool OnUpdate()
    {
        // Once the wind-down has started, no animation is stepped again; each call only waits for
        // m_doneTime.
        if( m_bTurningOff == true )
        {
            if( Time.time > m_doneTime )
            {
                if( m_particleAnim != null )
                    UnityEngine.Object.Destroy( m_particleAnim.m_obj );
                m_particleAnim = null;

                return( true );
            }
            else
                return( false );
        }

        // The fader is dropped once its Update reports completion, so it is not stepped again.
        if( m_itemToInventoryFader != null && m_itemToInventoryFader.Update() == true )
            m_itemToInventoryFader = null;

        if( m_particleAnim != null )
            m_particleAnim.Animate();

        if( Animate() )
        {
            if( m_particleAnim != null )
                m_particleAnim.m_obj.particleEmitter.emit = false;

            // inform the inventory controller we're done
            m_cntrl.InventoryAnimationDone( this, m_obj, m_invItem, m_retSlot );

            // now thta we're done, we can get rid of the
            // inventory item in ten seconds. We want the particle
            // animation to be done first though.

            m_bTurningOff = true;
            m_doneTime = Time.time + 10;
        }

        return( false );
    }

    InventoryController m_cntrl;
    FadeOut m_itemToInventoryFader;
    AnimateFromTo m_particleAnim;
    Inventory_Items_t m_invItem;         // which inventory item this is
    int m_retSlot = -1;                        // where to return when animation is done
    InvItem m_item;
    bool m_bTurningOff = false;
    float m_doneTime;
}
