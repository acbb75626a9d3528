/*
 * On start, adds the interfaceElements scene on top of the current scene without unloading it.
 */
using UnityEngine;

public class SceneMerger : MonoBehaviour
{
	public virtual void Start()
	{
		Application.LoadLevelAdditive("interfaceElements");
	}
}
