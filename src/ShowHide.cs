/*
 * Shows and hides one object in three ways: by fading with a GroupFader when present, by moving
 * between ShowPos and HidePos when Positional is set, or else by hiding the objects that have
 * colliders and keeping them in showMemento to bring back on show. Show and Hide act at once or
 * after Delay, with Update firing the pending request. Visibility and a first-shown flag are saved
 * in GameSave under objGUID and read back in Awake. Completion runs ActionsOnShow or ActionsOnHide
 * and mirrors the state to an installed MiniGame.
 */
using UnityEngine;
using System.Collections;

public class ShowHide : MonoBehaviour
{ 
  public System.String objGUID = System.Guid.NewGuid().ToString();
  public bool Visible = false; 
	public bool Persist = true;
	public bool MiniGameAware = true;
	ArrayList showMemento;
  public bool Positional = false; 
  public Vector3 ShowPos; 
  public Vector3 HidePos; 
  public float Delay = 0;
  public ActionOnHelper ActionsOnHide;
  public ActionOnHelper ActionsOnShow;
  bool bPendingShow = false;
  bool bPendingHide = false;
  float pendingTime = 0;
  bool bPendingFade = false;
  bool bPendingRunActions = false;
	public bool ShownOnce = false;
  MiniGame theMiniGame;
  GroupFader m_gf;
    
  void Awake() 
  { 
    m_gf = GetComponent<GroupFader>(); 
    if ( m_gf != null ) 
    { 
      // The fader calls these names with no arguments, so the parameterless overloads run the
      // actions.
      m_gf.AddFadeOutCallback("FadeOutCompletion"); 
      m_gf.AddFadeInCallback("FadeInCompletion"); 
    } 
		bool readObjValue; //local variable to hold boolean value read from save game
    // The saved state, when present, overrides the Visible set in the inspector.
    if ( Persist && ( GameSave.instance != null ) ) 
    { 
      if ( GameSave.instance.ReadShowHideState( objGUID, out readObjValue ) ) 
      { 
        Visible = readObjValue; 
      } 
    }
		
		if(GameSave.instance!=null){
			ShownOnce = GameSave.GetChapterInt(objGUID+"ShownOnce", 0)!=0;
		}
		
    if ( !Visible ) 
    { 
      HideInternal( false, true ); 
    } 
    else 
    { 
      if ( ShowPos != Vector3.zero ) 
      { 
        gameObject.transform.localPosition = ShowPos; 
      } 
      ShowInternal( false, true ); 
    } 
  } 

  // Update is called once per frame
  void Update () 
  { 
    // A pending request fires on the first frame after pendingTime. Afterwards every pending flag
    // is cleared.
    if ( ( true == bPendingShow ) || ( true == bPendingHide ) ) 
    { 
      if ( pendingTime < Time.time ) 
      { 
        if ( bPendingShow ) 
        { 
          ShowInternal( bPendingFade, bPendingRunActions ); 
        } 
        else if ( bPendingHide ) 
        { 
          HideInternal( bPendingFade, bPendingRunActions ); 
        } 
        bPendingShow = false; 
        bPendingHide = false; 
        bPendingFade = false; 
        bPendingRunActions = false;  
      } 
    } 
  } 
 
  /// <summary>
  /// With a positive Delay, the request replaces any pending one. ShownOnce is set and saved on the
  /// first call even when the show is still pending.
  /// </summary>
  public void Show( bool bFade = true, bool bRunActions = true ) 
  {
    if ( 0 >= Delay ) 
    { 
      ShowInternal( bFade, bRunActions ); 
    } 
    else 
    { 
      bPendingShow = true; 
      bPendingHide = false; 
      pendingTime = Time.time + Delay; 
      bPendingFade = bFade; 
      bPendingRunActions = bRunActions; 
    } 

		if(ShownOnce==false){
			ShownOnce = true;
			if(GameSave.instance!=null){
				GameSave.SetChapterInt(objGUID+"ShownOnce", 1);
			}
		}
		
    if ( null != theMiniGame ) 
    { 
      theMiniGame.ShowMiniGame(); 
    } 
  } 
 
  public void Hide( bool bFade = true, bool bRunActions = true ) 
  { 
    if ( 0 >= Delay ) 
    { 
      HideInternal( bFade, bRunActions ); 
    } 
    else 
    { 
      bPendingShow = false; 
      bPendingHide = true; 
      pendingTime = Time.time + Delay; 
      bPendingFade = bFade; 
      bPendingRunActions = bRunActions; 
    } 

    if ( null != theMiniGame ) 
    { 
      theMiniGame.HideMiniGame(); 
    } 
  } 

  /// <summary>
  /// Always queued and always faded with actions, whatever Delay is set to.
  /// </summary>
  public void HideWithDelay( float delay) 
  { 
    bPendingShow = false; 
    bPendingHide = true; 
    pendingTime = Time.time + delay; 
    bPendingFade = true; 
    bPendingRunActions = true; 
  } 

  void ShowInternal( bool bFade, bool bRunActions = true ) 
  { 
    // Returns at once when the object is already visible.
    if ( Visible ) 
    { 
      return; 
    } 
    if ( Positional ) 
    { 
      gameObject.transform.localPosition = ShowPos; 
    }

		// Restores the collider objects that FadeOutCompletion hid, then drops the memento so the
		// next hide captures them again.
		if( showMemento != null )
		{
      Utils.ShowObjectsWithColliders( showMemento );
      showMemento = null;
		}

    if ( bFade && ( null != m_gf ) && (0 != m_gf.Duration) ) 
    { 
      m_gf.FadeIn(); 
    } 
    else 
    { 
      FadeInCompletion( bRunActions ); 
    } 
    Visible = true; 
    if ( bRunActions && ( GameSave.instance != null ) ) 
    { 
			GameSave.instance.WriteShowHideState(objGUID, Visible);
    } 
  } 

  void HideInternal( bool bFade, bool bRunActions = true ) 
  { 
    if ( !bFade || ( null == m_gf ) || (0 == m_gf.Duration) ) 
    { 
      FadeOutCompletion( bRunActions ); 
    } 
    else 
    { 
      m_gf.FadeOut(); 
    } 
    Visible = false; 
    if ( GameSave.instance != null ) 
    { 
			GameSave.instance.WriteShowHideState(objGUID, Visible);
    }
  } 
 
  void FadeInCompletion() 
  { 
    FadeInCompletion( true ); 
  } 

  void FadeInCompletion( bool bRunActions ) 
  { 
    if ( bRunActions && ActionsOnShow != null ) 
    { 
      ActionsOnShow.RunAction();
    } 
  } 

  void FadeOutCompletion() 
  { 
    FadeOutCompletion( true ); 
  } 

  /// <summary>
  /// When the object is not Positional, colliders are hidden only if no memento is held. A second
  /// hide doesn't overwrite the objects saved by the first.
  /// </summary>
  void FadeOutCompletion( bool bRunActions ) 
  { 
    if ( Positional ) 
    { 
      gameObject.transform.localPosition = HidePos; 
    } 
		else if( showMemento == null )
		{
      showMemento = new ArrayList();
      Utils.HideObjectsWithColliders( gameObject, showMemento, 0 );
		}
		
    if ( bRunActions && ActionsOnHide != null ) 
    { 
      ActionsOnHide.RunAction();
    } 
  } 

  /// <summary>
  /// An object that is already visible shows the mini game at once. Later Show and Hide calls keep
  /// the mini game in step.
  /// </summary>
  public void InstallMiniGame(MiniGame mg) 
  { 
    theMiniGame = mg; 
    if ( true == Visible ) 
    { 
      theMiniGame.ShowMiniGame(); 
    } 
  } 
} 
