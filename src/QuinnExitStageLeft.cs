using UnityEngine;

/// <summary>
/// Quinn exit stage left.
/// </summary>
public class QuinnExitStageLeft : MonoBehaviour 
{
	/// <summary>
	/// The cut scene.
	/// </summary>
	public CutScene CutScene;
	
	/// <summary>
	/// The quinn game object.
	/// </summary>
	public Mover Quinn;
    public Texture QuinnMove;

    public GameObject Kiera;
    public Texture KieraShocked;

    public int indexStartAnim = -1;

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Runs once the cut scene reaches entry indexStartAnim, then sets indexStartAnim to -1.
		if( CutScene.TextIndex == indexStartAnim )
		{
			// Quinn's texture is swapped before his move starts.
			Quinn.renderer.material.mainTexture = QuinnMove;
			Quinn.Move();
			
			indexStartAnim = -1;

            Kiera.renderer.material.mainTexture = KieraShocked;
		}
	}
}
