/*
 * Handles level-wide hint selection and the alpha fades used across these scripts. LevelHints
 * defers to whichever child FocusHints is showing. Otherwise it drops Hint children under any
 * FocusHints and chooses among the rest, by priority for ShowHint or at random for ShowGlint, then
 * glows the choice through a ShowParticleHelper. GroupFader, FadeIn and FadeOut all drive
 * FadeHelper, a time-based colour lerp that must be updated every frame until it reports done.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelHints : MonoBehaviour {

	public Scene_Items_t[]	HintItemOrder;
	public GameObject	particle;
	
    private ShowParticleHelper m_particle;

	/// <summary>
	/// Fallbacks tried after the priority list. They are not filtered by FocusHints parenting.
	/// </summary>
	public Hint[]		DefaultHints;
	
	private void Update()
	{
		// Drops the glow helper once it has destroyed its particle clone.
		if( m_particle != null && m_particle.Update() ) {
			m_particle = null;
		}
	}
	
	public int lastGlint = -1;
	private System.Random rnd = new System.Random();
	public void ShowGlint() {
		// Hard mode shows no glint. The first visible FocusHints child handles the glint instead;
		// otherwise hints inside any focus area are never chosen here.
		if( GameSave.GamePlayMode == PlayMode.HardMode ) {
			return;
		}

		Debug.Log ("Glinting1");

        FocusHints[] focuses = this.gameObject.GetComponentsInChildren<FocusHints>();
        foreach (FocusHints focus in focuses)
        {
            if (focus.IsShowing())
            {
                focus.ShowGlint(this);
                return;
            }
        }


        Hint[] hints = this.gameObject.GetComponentsInChildren<Hint>();
        for (int i = 0; i < hints.Length; i++)
        {
            foreach (FocusHints focus in focuses)
            {
                // Excluded hints are nulled in place rather than removed, so later loops must skip
                // nulls.
                if (hints[i] != null && Utils.IsParent(focus.gameObject, hints[i].gameObject))
                {
                    hints[i] = null;
                }
            }
        }

		List<Hint> active_only_list = new List<Hint> ();
		foreach( Hint hint in hints ) {
			if (hint != null && hint.IsHintActive () && hint.gameObject != null && hint.scene_item != Scene_Items_t.NONE) {
				active_only_list.Add (hint);
			}
		}

		if( active_only_list.Count > 0 )
		{
			// get random index
			int index = this.rnd.Next(active_only_list.Count);
			// Uses the same single re-roll as the focus version.
			if (index == this.lastGlint) {
				index = this.rnd.Next(active_only_list.Count);
			}
			this.lastGlint = index;
			
			Hint active_one = active_only_list[index];

			Debug.Log ("Glinting " + active_one.scene_item + " index " + index + "out of " + active_only_list.Count);
			if( active_one.gameObject != null ) {
				if (m_particle != null)
				{
					m_particle.TurnOff();
				}
                m_particle = new ShowParticleHelper(active_one.gameObject, this.particle, 0f, 1f, 3f, active_one.gameObject.transform.localPosition );
				m_particle.Show(0f, true);
			}
		}

	}

	/// <summary>
	/// The inventory is hidden even in hard mode, where nothing else happens. Selection falls
	/// through a visible FocusHints, then the first active hint matching HintItemOrder, then the
	/// first active DefaultHints entry, then the go-back string.
	/// </summary>
	public void ShowHint ()
	{
		InventoryController.instance.HideInventory();

		if( GameSave.GamePlayMode != PlayMode.HardMode ) {

			Debug.Log ("Showing Hints for Level " + this.gameObject.name);

            
            FocusHints[] focuses = this.gameObject.GetComponentsInChildren<FocusHints>();
            foreach (FocusHints focus in focuses)
            {
                if (focus.IsShowing())
                {
                    focus.ShowHint(this);
                    return;
                }
            }

            Hint[] hints = this.gameObject.GetComponentsInChildren<Hint>();

            for (int i = 0; i < hints.Length; i++)
            {
                foreach (FocusHints focus in focuses)
                {
                    if (hints[i] != null && Utils.IsParent(focus.gameObject, hints[i].gameObject))
                    {
                        hints[i] = null;
                    }
                }
            }

			// Because the outer loop runs over priorities, an earlier item ID beats any hierarchy
			// order.
			foreach (Scene_Items_t itemID in HintItemOrder)
			{
				if (itemID != Scene_Items_t.NONE)
				{
                    foreach (Hint hint in hints)
					{
                        if (hint != null && hint.scene_item == itemID && hint.IsHintActive())
						{
							if (m_particle != null)
							{
								m_particle.TurnOff();
							}
                            m_particle = new ShowParticleHelper(hint.gameObject, this.particle, 0f, 1f, 3f, hint.gameObject.transform.localPosition );
							m_particle.Show(0f, true);
							
							Debug.Log ("LevelHint " + hint.name + " " + itemID);
							hint.ShowHintText();
							return;
						}
					}
				}
			}
			
			foreach (Hint hint in DefaultHints)
			{
                if (hint.IsHintActive())
				{
					if (m_particle != null)
					{
						m_particle.TurnOff();
					}
                    m_particle = new ShowParticleHelper(hint.gameObject, this.particle, 0f, 1f, 3f, hint.gameObject.transform.localPosition );
					m_particle.Show(0f, true);
					hint.ShowHintText();
					return;
				}
			}
			ChapterData.instance.ShowGlobalString(GlobalStrings_t.hint_goback, StringAction_t.hint); 
		}
	}
}

/// <summary>
/// A per-object hint: the scene item it refers to, the text it shows, and the conditions under
/// which it counts as active.
/// </summary>
public class Hint : MonoBehaviour
{
	public Scene_Items_t 		SceneItem;
	public GlobalStrings_t 		GlobalString;
	public StringAction_t		StringAction = StringAction_t.hint;
	
	public ConditionHelper		ActiveWhen;
	public Mover				WhenMoved;
	public Mover				DisabledWhenMoved;
    /// <summary>
    /// The value WhenMoved.bMoved must equal for the hint to be active.
    /// </summary>
    public bool					bIsMoved;

	public bool					Disabled;
	public ShowHide				ShownOnce;
	public ShowHide				EnabledWhenShownOnce;
	
	public ShowHide[]			EnabledWhenShowing;
	public ShowHide[]			EnabledWhenHidden;
	public ShowHide[]			DisabledWhenShowing;
	public ShowHide[]			DisabledWhenHidden;
	public ShowHide[]			DisableWhenANYShowing;
		
	public Scene_Items_t scene_item
	{
		get { return SceneItem; }
	}
	
	/// <summary>
	/// Returns true for an empty list, which is why callers check Length before using it to disable
	/// a hint.
	/// </summary>
	private bool AllVisible( ShowHide[] list )
	{
		foreach( ShowHide obj in list ) 
		{ 
			if( !obj.Visible ) 
				return false;
		}
		return true;
	}
	
	private bool AllHidden ( ShowHide[] list )
	{
		foreach( ShowHide obj in list ) 
		{ 
			if( obj.Visible ) 
				return false;
		}
		return true;
	}
	
	private void Start()
	{
		// Overrides the inspector's scene item with one from a ScreenToInventory or
		// EZSimpleHotSpot on the same object. The hotspot wins if both exist.
		ScreenToInventory scr = this.GetComponent<ScreenToInventory>();
		EZSimpleHotSpot hotspot = this.GetComponent<EZSimpleHotSpot>();
		
		if( scr != null )
			SceneItem = scr.SceneItem;
		
		if( hotspot != null )
			SceneItem = hotspot.scene_item;
	}
	
	/// <summary>
	/// Every check must pass, and the first failing one returns false. Null references and empty
	/// arrays skip their check. Example: with EnabledWhenShowing set to A and B, the hint is active
	/// only while both are visible. With DisabledWhenShowing set to A and B, it is disabled only
	/// while both are visible.
	/// </summary>
	public bool IsHintActive()
	{
		if( Disabled ) {
			return false;
		}

		Precondition _cond = null;
		if( ActiveWhen != null && !ActiveWhen.CheckConditions(ref _cond) ) {
			return false;
		}
		
		// One hint can target either side of a move, depending on bIsMoved.
		if (WhenMoved != null && WhenMoved.bMoved != this.bIsMoved )
		{
			return false;
		}
		
		if( DisabledWhenMoved != null && DisabledWhenMoved.bMoved != false )
		{
			return false;
		}
		
		if( ShownOnce != null && ShownOnce.ShownOnce ) {
			return false;
		}
		
		if( EnabledWhenShownOnce != null && EnabledWhenShownOnce.ShownOnce == false )
		{
			return false;
		}
		
		if( EnabledWhenShowing != null && EnabledWhenShowing.Length > 0 )
		{
			if( AllVisible(EnabledWhenShowing) == false )
				return false;
		}
		
		if( DisabledWhenShowing != null && DisabledWhenShowing.Length > 0 )
		{
			if( AllVisible(DisabledWhenShowing) == true )
				return false;
		}
		
		if( EnabledWhenHidden != null && EnabledWhenHidden.Length > 0 )
		{
			if( AllHidden(EnabledWhenHidden) == false )
				return false;
		}
		
		if( DisabledWhenHidden != null && DisabledWhenHidden.Length > 0 )
		{
			if( AllHidden(DisabledWhenHidden) == true )
				return false;
		}
		
		if( DisableWhenANYShowing != null )
		{
			foreach( ShowHide sh in DisableWhenANYShowing )
			{
				if( sh.Visible == true )
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// A set GlobalString takes precedence. Otherwise the scene item's string is shown with no
	/// inventory item.
	/// </summary>
	public void ShowHintText()
	{
		Debug.Log( "Show Hint Text " + this.gameObject.name);
		
		if( GlobalString != GlobalStrings_t.NONE )
		{
			ChapterData.instance.ShowGlobalString( GlobalString, StringAction );
		}
		else
			ChapterData.instance.ShowString( SceneItem, StringAction, Inventory_Items_t.NONE);
	}
	
}

/// <summary>
/// Fades every renderer under this object together and sends completion messages once all have
/// finished. With bFadeLoop set, it alternates fade-in and fade-out indefinitely, starting from
/// Awake.
/// </summary>
public class GroupFader : MonoBehaviour
{
    public float				Duration;
	public string				FadeInCompletionMethod;
	public string				FadeOutCompletionMethod;
	public MonoBehaviour		reflectTo;

	private System.Collections.ArrayList	fadeOuts = null;
	private System.Collections.ArrayList	fadeIns = null;
	
	private System.Collections.ArrayList	callbackFadeIn = null;
	private System.Collections.ArrayList	callbackFadeOut = null;
	
	public bool					bFadeLoop;

	private void Awake()
	{
		if( bFadeLoop )
			FadeIn();
	}
	
	public void AddFadeOutCallback( string cbName )
	{
		if( callbackFadeOut == null )
			callbackFadeOut = new System.Collections.ArrayList();
		
		callbackFadeOut.Add( cbName );
	}
	
	public void AddFadeInCallback( string cbName )
	{
		if( callbackFadeIn == null )
			callbackFadeIn = new System.Collections.ArrayList();
		
		callbackFadeIn.Add( cbName );
	}
	
	public void FadeIn()
    {
		// Calls made while a fade-in is running are ignored, because the list is only built when
		// it is null.
		if( fadeIns == null ) {
	        Renderer[] renderers = GetComponentsInChildren<Renderer>();
			fadeIns = new System.Collections.ArrayList();
	
			foreach( Renderer rend in renderers )
	        {
				FadeIn f = new FadeIn( rend.gameObject, Duration, null, -1 );
				fadeIns.Add(f);
			}
		}
	}

	public void FadeOut()
	{
		if( fadeOuts == null ) {
        	Renderer[] renderers = GetComponentsInChildren<Renderer>();
			fadeOuts = new System.Collections.ArrayList();

			for( int i = renderers.Length - 1; i >= 0; i-- )
			{
				Renderer rend = renderers[i];
				FadeOut f = new FadeOut( rend.gameObject, Duration, false, false, null, -1  );
				fadeOuts.Add(f);
			}
		}
	}

	private void CallFadeInCallbacks()
	{
		// An empty method name skips the message. The message goes to reflectTo when set, else to
		// this object. In loop mode the opposite fade starts and the registered callback lists are
		// not called.
		if (FadeInCompletionMethod.Length > 0) {
			if (reflectTo != null) {
				reflectTo.SendMessage (FadeInCompletionMethod);
			} else {
				gameObject.SendMessage (FadeInCompletionMethod);
			}
		}

		if( bFadeLoop )
			FadeOut();
		else if( callbackFadeIn != null )
		{
			foreach( string cb in callbackFadeIn )
			{
				gameObject.SendMessage( cb );
			}
		}
	}

	private void CallFadeOutCallbacks()
	{
		if (FadeOutCompletionMethod.Length > 0) {
			if (reflectTo != null) {
				reflectTo.SendMessage (FadeOutCompletionMethod);
			} else {
				gameObject.SendMessage (FadeOutCompletionMethod);
			}
		} 		

		if( bFadeLoop )
			FadeIn();
		else if( callbackFadeOut != null )
		{
			foreach( string cb in callbackFadeOut )
			{
				gameObject.SendMessage( cb );
			}
		}
	}

	/// <summary>
	/// True from the start of a fade until its completion callbacks run, in either direction.
	/// </summary>
	public bool	IsFading()
	{
		if( fadeIns != null )
			return true;
		
		if( fadeOuts != null )
			return true;
		
		return false;
	}

	private void Update()
	{
		bool done = true;

		if( fadeIns != null )
		{
			foreach (FadeIn fadeIn in fadeIns )
			{
				if (fadeIn.Update() == false)
				{
					done = false;
				}
			}
			if (done)
			{
				// The list is cleared before the callbacks so a callback that calls FadeIn again
				// can rebuild it. A fade-out started by looping here is ticked later in this same
				// Update.
				fadeIns = null;
				CallFadeInCallbacks();
			}
		}
		
		if( fadeOuts != null )
		{
			done = true;
			foreach( FadeOut fadeOut in fadeOuts )
			{
				if( fadeOut.Update() == false )
				{
					done = false;
				}
			}
			if( done )
			{
				fadeOuts = null;
				CallFadeOutCallbacks();
			}
		}
	}
}

/// <summary>
/// Fades one object's renderer from transparent to fully opaque in its own colour.
/// </summary>
public class FadeIn
{
	private FadeHelper	m_fE;
    
	public FadeIn( GameObject go, float dur, FadeHelper.FadeCallback callback = null, int appData=-1 )
	{
		if( go.GetComponent<ParticleEmitter>() == null )
		{
			Color startAlpha = go.renderer.material.color;
			// Alpha is forced to 1 so the target is opaque. The fade-in lerps from the alpha-0 end
			// colour up to it.
			startAlpha.a = 1.0f;
			Color endAlpha = new Color( startAlpha.r, startAlpha.g, startAlpha.b, 0.0f);

        	m_fE = new FadeHelper ( go.renderer, startAlpha, endAlpha, callback, appData );
        	m_fE.StartFade(dur, true );
		}
	}

    public bool Update()
	{ 
		// fading is done if there is nothing left to do with it.
		if( m_fE == null )
			return true;

		return m_fE.Update();
	}
}

/// <summary>
/// Lerps a renderer's material colour between two colours over a window set by StartFade. Fading
/// out runs from the start colour to the end colour, and fading in runs back from end to start.
/// </summary>
public class FadeHelper
{
	public delegate void FadeCallback( int applicationData );

    Renderer	r;
	Color		colorStart;
	Color		colorEnd;
	float		startTime = 0.0f;
	float		endTime = 0.0f;
	bool		bFadeIn;
	private FadeCallback m_fadeCallback = null;
	private int					m_callbackData = -1;

	public FadeHelper( Renderer _r, Color _colorStart, Color _colorEnd, FadeHelper.FadeCallback callback = null, int appData = -1)
	{
		m_fadeCallback = callback;
		m_callbackData = appData;
		r = _r;
		colorStart = new Color( _colorStart.r, _colorStart.g, _colorStart.b, _colorStart.a );
		// The start colour is always opaque, whatever alpha the caller passed, so every fade-in
		// ends opaque.
		colorStart.a = 1.0f;
		colorEnd = new Color( _colorEnd.r, _colorEnd.g, _colorEnd.b, _colorEnd.a );

		startTime = 0.0f;
		endTime = 0.0f;
	}

	public bool IsFadingIn ()
	{
		return bFadeIn;
	}

	public bool IsFading()
	{
		float now = Time.time;
		// The window is inclusive. Before any StartFade both bounds are 0, so this is false once
		// time has advanced.
		return ( now >= startTime && now <= endTime );
	}

	public void ForceShowHide( bool bShow )
	{
		if( r != null )
		{
			r.enabled = bShow;
		}
		r.material.color = colorStart;
		startTime = 0.0f;
		endTime = 0.0f;
	}

	public void StartFade(float duration, bool _bFadeIn )
	{
		// A zero duration skips the lerp. A zero fade-in just shows the renderer and a zero
		// fade-out hides it, both at the opaque start colour.
		if( duration == 0.0f )
		{
			ForceShowHide( _bFadeIn );
		}
		else
		{
			startTime = Time.time;
			endTime = startTime + duration;
			bFadeIn = _bFadeIn;

			// Applies the first colour this frame. Fade-ins also enable the renderer so they
			// become visible.
			Update();

			if( _bFadeIn ) {
				r.enabled = true;
			}
		}
	}

	/// <summary>
	/// Returns true once time is past endTime, after setting the final colour. The callback then
	/// runs on that call and on every later one. Example: a fade-out from 10 to 12 gives lerpProg
	/// 0.5 at time 11, halfway between the two colours.
	/// </summary>
	public bool Update()
	{
		bool ret = false;
		float now = Time.time;
	    if ( IsFading () )
	    {
	        float lerpProg = (now - startTime) / (endTime - startTime);

	        if (!bFadeIn)
	            r.material.SetColor ("_Color", Color.Lerp (colorStart, colorEnd, lerpProg));
	        else
	            r.material.SetColor ("_Color",  Color.Lerp (colorEnd, colorStart, lerpProg)); 
	            
	    }
	    else if (now >= endTime)
	    {
	        if (bFadeIn)
	            r.material.color = colorStart;
	        else
	        {
	            r.material.color = colorEnd;
	        }

			ret = true;
			if( m_fadeCallback != null ) {
				m_fadeCallback( m_callbackData );
			}

	    }
		return ret;
	}
}

/// <summary>
/// Fades one object's renderer from opaque to transparent, then optionally deactivates or destroys
/// the object.
/// </summary>
public class FadeOut
{
	private FadeHelper	m_fE;
	private GameObject	m_gameObj;
	private bool		m_bDisableGOOnFinish;
	private bool		m_bDestroyGOOnFinish;
	
	public FadeOut (GameObject go, float dur, bool bDisableGOOnFinish, bool bDestroyGOOnFinish = false, FadeHelper.FadeCallback callback = null, int appData=-1 )
	{
		m_bDisableGOOnFinish = bDisableGOOnFinish;
		m_bDestroyGOOnFinish = bDestroyGOOnFinish;
		m_gameObj = go;
		
		if( go.GetComponent<ParticleEmitter>() == null )
		{
			// The material's alpha is not used as the start, since FadeHelper forces the start
			// colour opaque.
			Color startAlpha = go.renderer.material.color;
			Color endAlpha = new Color( startAlpha.r, startAlpha.g, startAlpha.b, 0.0f);

		   	this.m_fE = new FadeHelper ( go.renderer, startAlpha, endAlpha, callback, appData);
		   	m_fE.StartFade (dur, false);
		}
    }

	public bool Update()
	{
		// fading is done if there is nothing left to fade
		if( this.m_fE == null )
			return true;

		
		// The finish actions run on every call after the fade ends, not just the first.
		if( this.m_fE.Update() ) {
			if( m_bDisableGOOnFinish ) {
				this.m_gameObj.active = false;
			}
			
			if( m_bDestroyGOOnFinish ) {
				UnityEngine.Object.Destroy(m_gameObj);
			}
			return true;
		}
		
		return false; //within partial fade
	}
}
