/*
 * Moves a dragged inventory item with the pointer and hit-tests it against the current level's
 * hotspots, pulsing the item while it is over one. On release it hands the item ID to the hotspot
 * under it. The owner calls Update(ref ptr) on pointer input, the parameterless Update each frame
 * to tick the pulse, and MouseUp to finish.
 */
using UnityEngine;

public class DragFromInventory
{
	private InvItem m_item;
	private InventoryItem m_script;
	private Vector3	m_startPos;
	private int m_invtrySlot;
	private FadeOutIn m_anim;
    private float XOffset = 50.0f;
    private float WorldZ;
    private EZSimpleHotSpot m_lastHit;
	private EZSimpleHotSpot[] HotSpots;

	private Camera MainCamera;
	private Camera UICamera;
	
    public DragFromInventory( InvItem item, int invtrySlot, float xOffset, float worldZ, Camera mainCamera, Camera uiCamera )
	{
        XOffset = xOffset;
        WorldZ = worldZ;
		HotSpots = LevelFader.GetCurrentLevel().GetComponentsInChildren<EZSimpleHotSpot> ();

		m_invtrySlot = invtrySlot;
		m_item = item;

		m_script = m_item.Swatch.GetComponent<InventoryItem>();
		m_startPos = m_item.Swatch.transform.position;
        // Shifts the dragger by the same x offset that Update adds to pointer positions.
        m_item.DraggerObj.transform.Translate(XOffset, 0.0f, 0.0f);

		MainCamera = mainCamera;
		if (MainCamera == null)	{
			Debug.Log ("ERROR: DragFromInventory.ctor(): mainCamera is null!!!!");
		}
		UICamera = uiCamera;
		if (UICamera == null)	{
			Debug.Log ("ERROR: DragFromInventory.ctor(): uiCamera is null!!!!");
		}
	}
	
	public InvItem Item
	{
		get { return m_item; }
	}
	
	public Vector3 StartVector
	{
		get { return m_startPos; }
	}
	
	public int InventorySlotIndex
	{
		get { return m_invtrySlot; }
	}

	
	public bool Update()
	{
		// False once MouseUp has cleared the pulse or no hotspot was ever entered.
		return (m_anim != null && m_anim.Update());
	}

    public void Update( ref POINTER_INFO ptr )
    {
        // Events with no pointer movement are skipped.
        if (ptr.inputDelta.sqrMagnitude == 0)
        {
			return;
		}

		Vector3 nowPos = ptr.devicePos;
		nowPos.x += this.XOffset;
		// WorldZ is the depth used by ScreenToWorldPoint for both cameras. The hit test runs in
		// the main camera's world space, while the dragger is placed in the UI camera's space.
		nowPos.z = this.WorldZ;
        
		// hit tests should be done in world coords, the drag object should be moved in what ever coords it requires presumably UI coords?

		Vector3 worldPos = MainCamera.ScreenToWorldPoint (nowPos);
		Vector3 uiPos = UICamera.ScreenToWorldPoint (nowPos);

		EZSimpleHotSpot hit = m_script.HitTest( ref worldPos, this.HotSpots );
		// A new pulse starts only when entering a hotspot from none. Leaving one turns looping
		// off, so the pulse finishes back at full opacity.
		if( hit != null ) {
			if( m_lastHit == null ) {
				m_anim = new FadeOutIn( m_item.DraggerObj, 0.6f, 0.6f, 0.5f );
			}
			m_lastHit = hit;
		} else if( m_lastHit ) {
			m_anim.SetLoop( false );
			m_lastHit = null;
		}

		m_item.DraggerObj.transform.position = uiPos;

	}
	
	/// <summary>
	/// Returns the hotspot's drop result, or 0 when released over no hotspot.
	/// </summary>
	public int	MouseUp()
    {
		if( m_anim != null )
		{
			m_anim.KillFade();
		}
		
		m_anim = null;
		int ret = 0;

		if (this.m_lastHit != null) {
			ret = this.m_lastHit.OnDropInventoryItem( m_item.ID );
		}
		this.HotSpots = null;

		return ret;
	}
}
