/*
 * Shows hints for one sub-area of a level. ShowHint picks the first active child Hint in
 * HintItemOrder priority, and ShowGlint picks a random active one. Both turn off and replace the
 * current ShowParticleHelper glow, which Update ticks and drops once it reports done.
 * ShowParticleHelper spawns a particle clone in a timed window after Show, stops its emission at
 * the end of that window, and destroys it after a tail.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FocusHints : MonoBehaviour
{
	public Scene_Items_t[] HintItemOrder;

	private ShowParticleHelper m_particle;
	private System.Random rnd = new System.Random();
	public int lastGlint = -1;

	private void Update()
	{
		if( m_particle != null && m_particle.Update() ) {
			m_particle = null;
		}
	}

	public bool IsShowing()
	{
		return gameObject.GetComponent<ShowHide>().Visible;
	}

	/// <summary>
	/// The priority list wins over hierarchy order, and NONE entries are skipped. If nothing
	/// matches, the generic go-back string is shown.
	/// </summary>
	public void ShowHint (LevelHints level)
	{
		InventoryController.instance.HideInventory();

		Debug.Log ("FocusHint Show Hints " + this.gameObject.name);
		Hint[] hints = this.GetComponentsInChildren<Hint>();
		foreach (Scene_Items_t itemID in HintItemOrder)
		{
			if (itemID != Scene_Items_t.NONE)
			{
				foreach (Hint hint in hints)
				{
					if (hint.scene_item == itemID && hint.IsHintActive())
					{
						if (m_particle != null)
						{
							m_particle.TurnOff();
						}
                        m_particle = new ShowParticleHelper (hint.gameObject, level.particle, 0f, 2.0f, 3.0f, hint.gameObject.transform.localPosition);
						m_particle.Show(0f, true);

						Debug.Log ("FocusHint " + hint.name + " " + itemID);
						hint.ShowHintText();
						return;
					}
				}
			}
		}

		// No hint found
		Debug.Log ("FocusHint Show Global String");
		ChapterData.instance.ShowGlobalString(GlobalStrings_t.hint_goback, StringAction_t.hint);
	}

	public void ShowGlint (LevelHints level)
	{
		Debug.Log ("Show Focus Glint");
		List<Hint> hints = new List<Hint> ();

		foreach( Hint hint in this.GetComponentsInChildren<Hint>())
		{
			if (hint != null && hint.IsHintActive () && hint.gameObject != null && hint.scene_item != Scene_Items_t.NONE) {
				hints.Add (hint);
			}
		}
		if (hints.Count > 0) {

			// A single re-roll when the previous index comes up makes repeats less likely but
			// still possible.
			int index = this.rnd.Next(hints.Count);
			if (index == this.lastGlint) {
				index = this.rnd.Next(hints.Count);
			}
			this.lastGlint = index;

			Hint active_one = hints [index];

			Debug.Log ("Focus Glinting");
			if (active_one.gameObject != null) {
				Debug.Log ("Focus Glinting " + active_one.scene_item + " " + active_one.gameObject.name + " index " + index + "out of " + hints.Count);

				if (m_particle != null) {
					m_particle.TurnOff ();
				}

				// Passes the hint's world position, whereas ShowHint passes its local position.
				m_particle = new ShowParticleHelper (active_one.gameObject, level.particle, 0f, 1f, 3f, active_one.gameObject.transform.position);
				m_particle.Show (0f, true);
			}
		}
	}
}

class ShowParticleHelper
{
	private GameObject src;
	public GameObject particle;
	private GameObject clone;

	public float Duration = 1.2f;
	public float Delay;
	private float startTime;
	private float endTime;
	public float Tail = 4.0f;
	private float tailEndTime;
	private Vector3 startPos;
    public Vector3 position;
	private Vector3 endPos;

	public bool	bDone;
	private bool bMoving;

	public ShowParticleHelper(GameObject source, GameObject _particle, float _delay, float _duration, float _tail, Vector3 _position )
	{
		src = source;
		particle = _particle;
		Delay = _delay;
		Duration = _duration;
		Tail = _tail;
        position = _position;
	}

	public void TurnOff ()
	{
        if (clone != null)
        {
            UnityEngine.Object.Destroy(clone);
            clone = null;
            bMoving = false;
            bDone = true;
        }
	}

	/// <summary>
	/// Does nothing until Show. Example: Show at time 5 with delay 0, duration 2 and tail 3 gives a
	/// start of 5, an end of 7 and a tail end of 10. The clone appears on the first update after 5,
	/// its emission stops after 7, and after 10 the clone is destroyed and true is returned.
	/// </summary>
	public bool Update()
	{
		if (bMoving)
		{
			if (Time.time > startTime && Time.time < endTime)
			{
				if (clone == null)
				{
					clone = (GameObject)UnityEngine.Object.Instantiate(particle);
					clone.particleEmitter.emit = true;

					// The clone takes the source's world position with x reduced by 1000 and z set
					// to -15.
					Vector3 pos = src.transform.position;
					pos.z = -15.0f;
					pos.x -= 1000.0f;
					clone.transform.position = pos;
				}
			}
			else if (Time.time > tailEndTime)
			{
				UnityEngine.Object.Destroy ( clone );
				clone = null;
				bMoving = false;
				bDone = true;
			}
			else if (Time.time > endTime && clone != null)
			{
				clone.particleEmitter.emit = false;
			}
		}
		return bDone;
	}

	public void Show(float extraDelay, bool bNoMove)
	{
		bDone = false;
		startTime = Time.time + Delay + extraDelay;
		endTime = startTime + Duration;
		tailEndTime = endTime + Tail;

        startPos = src.transform.position;
        startPos.z -= 5.0f;
        if (bNoMove) { endPos = startPos; } 
        endPos = position;
		bMoving = true;
	}
}
