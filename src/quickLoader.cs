/*
 * On start, replaces the loaded scene with the title scene.
 */
using UnityEngine;

public class quickLoader : MonoBehaviour
{
	public virtual void Start()
	{
		Application.LoadLevel("title");
	}
}
