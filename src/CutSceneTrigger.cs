/*
 * Drives two animations that the owner polls each frame until they report completion. FadeOutIn
 * pulses a renderer's alpha between opaque and a minimum by alternating FadeHelper fades.
 * AnimateFromTo moves an object linearly between two points after a delay.
 */
using UnityEngine;

public class FadeOutIn
{
	FadeHelper				m_fadeIn;
    FadeHelper				m_fader;
	float					m_outDur;
	float					m_inDur;
    bool					m_bLoop;

	/// <summary>
	/// The fade-out starts at once. Objects with a ParticleEmitter get no fader, so Update reports
	/// finished immediately.
	/// </summary>
	public FadeOutIn( GameObject go, float outDuration, float inDuration, float minAlpha )
	{
        m_outDur = outDuration;
		m_inDur = inDuration;
		m_bLoop = true;
		if( go.GetComponent<ParticleEmitter>() == null )
		{
            Color startColor = go.renderer.material.color;
			Color endColor = new Color( startColor.r, startColor.g, startColor.b, minAlpha);

            m_fader = new FadeHelper ( go.renderer, startColor, endColor);
            m_fader.StartFade(m_outDur, false);
		}
	}

    public void SetLoop(bool bLoop)
    {
        m_bLoop = bLoop;
    }

    public bool Update()
    {
        if (m_fader == null)
            return true;

        // FadeHelper.Update turns true once a fade has ended. A finished fade-in restarts the
        // fade-out only while looping, but a finished fade-out always starts a fade-in, so after
        // SetLoop(false) the object settles fully opaque.
        if (m_fader.Update())
        {
            if (m_bLoop && m_fader.IsFadingIn())
            { m_fader.StartFade(m_outDur, false); }
            else if (!m_fader.IsFadingIn())
            { m_fader.StartFade(m_inDur, true); }
        }

        return m_fader.IsFading();
    }

    public void KillFade()
    {
        if (m_fader != null)
            m_fader.ForceShowHide(true);
    }
}

public class AnimateFromTo
{
	protected Vector3			m_from;
	protected Vector3			m_to;
	public GameObject 			m_obj;
	protected bool				m_bLocalCoords;

	private float				m_timeStart;
	private float 				m_duration;
	private bool				m_bAnimatedFinalPosition = false;

	public AnimateFromTo( GameObject obj, Vector3 from, Vector3 to, float delay, float duration, float xOffset = 0f, bool bLocalCoords = false )
	{
		m_bLocalCoords = bLocalCoords;
		m_from = from;
		m_from.x -= xOffset;
		m_obj = obj;
		m_to = to;
		m_timeStart = Time.time + delay;
		m_duration = duration;
	}

	/// <summary>
	/// Returns true only on a call after the one that placed the final position. Example: created
	/// at time 10 with delay 0.5 and duration 2, the start is 10.5 and at 11.5 percent is 0.5. The
	/// first call at or past 12.5 clamps to 1 and sets the flag, and the next call returns true.
	/// </summary>
	public bool Animate()
	{
		float percent = 0.0f;
		bool bDone = false;
		bool bNow = false;
        
		if (Time.time >= m_timeStart)
		{
			percent = (Time.time - m_timeStart) / m_duration;
			bNow = true;
		}

		if (percent >= 1.0f && m_bAnimatedFinalPosition == false)
		{
			percent = 1.0f;
		}

		if (!bNow)
		{
            // DO NOTHING
		}
		else if (percent <= 1.0f)
		{
			Vector3 pos;
			pos.x = m_from.x + percent * (m_to.x - m_from.x);
			pos.y = m_from.y + percent * (m_to.y - m_from.y);
			pos.z = m_from.z + percent * (m_to.z - m_from.z);

			if (m_bLocalCoords)
			{
				m_obj.transform.localPosition = pos;
			}
			else
			{
        		m_obj.transform.position = pos;
			}

			if (percent == 1.0f)
			{
				m_bAnimatedFinalPosition = true;
			}
		}
        else if (m_bAnimatedFinalPosition)
		{
			bDone = true;
		}
    
		return bDone;
	}
}
