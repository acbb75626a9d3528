using UnityEngine;

[System.Serializable]
public class SceneMerger : MonoBehaviour
{
	public SceneMerger() {}
	public virtual void Start()
	{
		Application.LoadLevelAdditive("interfaceElements");
	}
	public virtual void Main() {}
}
