/*
 * Runs a three-ring color puzzle in which each ring is a Rotator and its segment colors are listed
 * in Start. AdjustColors reads each ring's current z angle and picks the four colors lined up with
 * the four LED spots. It mixes each trio into a colored chit copied from a template and placed at
 * that spot, destroying the chit that was there before. CheckGame redraws the chits and calls the
 * game won when all three rings sit within five degrees of zero.
 */
using UnityEngine;
using System.Collections.Generic;
using InventorySystem;

public class DoorPuzzle : MonoBehaviour {
	
	public Rotator Ring1;
	public Rotator Ring2;
	public Rotator Ring3;
	
	public ActionOnHelper ActionOnWin;
	public ActionOnHelper ActionOnStart;
		
	public GameObject White;
	public GameObject Red;
	public GameObject Yellow;
	public GameObject Blue;
	public GameObject Purple;
	public GameObject Green;
	public GameObject Orange;
	public GameObject Black;
	
	public ShowHide ColorRings;
	public ShowHide GrayRings;
	
	public GameObject[] LightLED;

	public MiniGame Game;
	
	/// <summary>
	/// These hold the segment colors for each ring, with 4, 8 and 12 entries. AdjustColors walks
	/// them by list position, so the order matters; the stored angle is not read there.
	/// </summary>
	private List<RingColor> m_ring1 = new List<RingColor>();
	private List<RingColor> m_ring2 = new List<RingColor>();
	private List<RingColor> m_ring3 = new List<RingColor>();
	/// <summary>
	/// Holds the chit now shown at each of the four LED spots, which is destroyed before a new one
	/// is made there.
	/// </summary>
	private GameObject[] m_slots = new GameObject[4];
	
	void Start() {
		Game.Initialize(gameObject);
		
		// "clockwise"
		m_ring1.Add(new RingColor( 45, RingColor.RColor_t.yellow));
		m_ring1.Add(new RingColor( 135, RingColor.RColor_t.white));
		m_ring1.Add(new RingColor( 225, RingColor.RColor_t.blue));
		m_ring1.Add(new RingColor( 315, RingColor.RColor_t.white));
	
		// order = right, bottom, left, top
		m_ring2.Add(new RingColor(   0, RingColor.RColor_t.red));
		m_ring2.Add(new RingColor(  45, RingColor.RColor_t.blue));
		m_ring2.Add(new RingColor(  90, RingColor.RColor_t.blue));
		m_ring2.Add(new RingColor( 135, RingColor.RColor_t.white));
		m_ring2.Add(new RingColor( 180, RingColor.RColor_t.red));
		m_ring2.Add(new RingColor( 225, RingColor.RColor_t.blue));
		m_ring2.Add(new RingColor( 270, RingColor.RColor_t.red));
		m_ring2.Add(new RingColor( 315, RingColor.RColor_t.blue));
		
		m_ring3.Add(new RingColor(  15, RingColor.RColor_t.red));
		m_ring3.Add(new RingColor(  45, RingColor.RColor_t.blue));
		m_ring3.Add(new RingColor(  75, RingColor.RColor_t.blue));
		m_ring3.Add(new RingColor( 105, RingColor.RColor_t.white));
		m_ring3.Add(new RingColor( 135, RingColor.RColor_t.yellow));
		m_ring3.Add(new RingColor( 165, RingColor.RColor_t.blue));
		m_ring3.Add(new RingColor( 195, RingColor.RColor_t.white));
		m_ring3.Add(new RingColor( 225, RingColor.RColor_t.white));
		m_ring3.Add(new RingColor( 255, RingColor.RColor_t.red));
		m_ring3.Add(new RingColor( 285, RingColor.RColor_t.blue));
		m_ring3.Add(new RingColor( 315, RingColor.RColor_t.red));
		m_ring3.Add(new RingColor( 345, RingColor.RColor_t.white));
	}
	
	private void AdjustColors () {
		float ang;
		int   index;
		// top color
		RingColor.RColor_t[] r1 = new RingColor.RColor_t[4];
		
		ang = Ring1.gameObject.transform.localEulerAngles.z;
		// The cast binds before the division, so this is integer division. 0 degrees gives 15/90 =
		// 0, 90 gives 1, and 350 gives 365/90 = 4, which wraps to 0 below.
		index = (int)(ang + 15)/90;
		
		if (index >= m_ring1.Count)
			index = 0;
		
		for (int i = 0; i < 4; ++i) {
			r1[i] = m_ring1[index].clr;
			index ++;
			if (index >= m_ring1.Count)
				index = 0;
		}
		
		// middle color
		RingColor.RColor_t[] r2 = new RingColor.RColor_t[4];
		
		ang = Ring2.gameObject.transform.localEulerAngles.z;
		// At 0 degrees, 10/45 = 0 and the increment makes it 1, so the loop reads entries 1, 3, 5
		// and 7. The loop steps by two and wraps 7 to 1 and 6 to 0, which puts the four colors a
		// quarter turn apart. A start that lands on 8 wraps to 0 and reads the even entries.
		index = (int)(ang + 10)/45;
		
		index ++;
		
		if (index >= m_ring2.Count)
			index = 0;
		
		for (int i = 0; i < 4; ++i) {
			r2[i] = m_ring2[index].clr;
			if (index + 1 == m_ring2.Count)
				index = 1;
			else if (index + 2 == m_ring2.Count)
				index = 0;
			else
				index += 2;
		}
		
		// bottom color
		RingColor.RColor_t[] r3 = new RingColor.RColor_t[4];
		
		ang = Ring3.gameObject.transform.localEulerAngles.z;
		// Uses the same scheme with twelve segments. 0 degrees gives 8/30 = 0 and then 1, and the
		// loop reads 1, 4, 7 and 10, stepping by three modulo twelve.
		index = (int)(ang + 8)/30;
		
		index ++;
		
		if( index >= m_ring3.Count )
			index = 0;
		
		for (int i = 0; i < 4; ++i) {
			r3[i] = m_ring3[index].clr;
			if (index + 1 == m_ring3.Count)
				index = 2;
			else if (index + 2 == m_ring3.Count)
				index = 1;
			else if (index + 3 == m_ring3.Count)
				index = 0;
			else
				index += 3;
		}
		
		// set the colors, there are 4 circles on the back wall,
		// each on a ray from the center through the door areas.
		
		for (int i = 0; i < 4; ++i) 
			SetRingColor (i, LightLED[i], r3[i], r2[i], r1[i]);
	}
	
	private void Skip() {
		// If the colored rings are not yet visible, this shows them in place of the gray ones and
		// takes the white lens out of inventory. It then sets every ring to step 0.
		if (!ColorRings.Visible) {
			InventoryController.instance.RemoveFromInventory(Inventory_Items_t.WhiteLens, true);
			GrayRings.Hide(false, true);
			ColorRings.Show(false, true);
		}
		Ring1.RotateTo(0);
		Ring2.RotateTo(0);
		Ring3.RotateTo(0);
		AdjustColors();
		CheckGame();
	}
	
	private void StartGame() {
		ActionOnStart.RunAction();
		// Scrambles each ring with Rotator.RandomRotate, which spins it through several turns
		// before it settles on a step.
		Ring1.RandomRotate();
		Ring2.RandomRotate();
		Ring3.RandomRotate();
	}
	
	private void CheckGame () {
		AdjustColors();
				
		if (TestRing(Ring1) && TestRing(Ring2) && TestRing(Ring3)) {
			Game.Win();
			ActionOnWin.RunAction();
		}
	}
	
	private bool TestRing (Rotator ring) {
		float angle = ring.gameObject.transform.localEulerAngles.z;
		
		Debug.Log ("Test Ring " + ring.gameObject.name + " " + angle);
		
		// Unity reports Euler angles in the 0 to 360 range, so a ring a few degrees below zero
		// reads as 355 or more.
		return (angle >= -5 && angle <= 5) || angle >= 355;
	}
	
	private void SetRingColor (int idx, GameObject pos, RingColor.RColor_t r3, RingColor.RColor_t r2, RingColor.RColor_t r1)
	{
		if (m_slots[idx] != null)
			Object.DestroyObject (m_slots[idx]);
		
		Debug.Log ("Set Ring Color " + r1 + " " + r2 + " " + r3);
		
		int numWhite = 0;
		
		if (r1 == RingColor.RColor_t.white)
			numWhite++;
		if (r2 == RingColor.RColor_t.white)
			numWhite++;
		if (r3 == RingColor.RColor_t.white)
			numWhite++;
			
		
		bool bRed = false;
		bool bBlue = false;
		bool bYellow = false;
		
		if (r3 == RingColor.RColor_t.red || r2 == RingColor.RColor_t.red || r1 == RingColor.RColor_t.red)
			bRed = true;
		
		if (r3 == RingColor.RColor_t.blue || r2 == RingColor.RColor_t.blue || r1 == RingColor.RColor_t.blue)
			bBlue = true;
		
		if (r3 == RingColor.RColor_t.yellow || r2 == RingColor.RColor_t.yellow || r1 == RingColor.RColor_t.yellow)
			bYellow = true;
		
		
		// Three whites give a White chit; otherwise the primaries present pick the mix. With the
		// colors listed in Start, any trio that is not all white has a primary, so every call
		// places a chit. With all rings at zero, slot 0 reads blue, blue and yellow and gets
		// Green.
		if (numWhite == 3)
			CreateChitHere (pos, White, idx);
		else if (bRed && bBlue != false && bYellow != false)
			CreateChitHere (pos, Black, idx);
		else if (bRed && bBlue != false)
			CreateChitHere (pos, Purple, idx);
		else if (bRed && bYellow != false)
			CreateChitHere (pos, Orange, idx);
		else if (bBlue && bYellow != false)
			CreateChitHere (pos, Green, idx);
		else if (bRed)
			CreateChitHere (pos, Red, idx);
		else if (bBlue)
			CreateChitHere (pos, Blue, idx);
		else if (bYellow)
			CreateChitHere (pos, Yellow, idx);
	}
		
	private void CreateChitHere (GameObject pos, GameObject clr, int index)
	{
		GameObject go = (GameObject)Instantiate(clr);
		go.transform.position = pos.transform.position;
		// The clone is parented beside its template, not under the LED marker.
		go.transform.parent = clr.transform.parent;
		m_slots[index] = go;
	}
	
}
