using UnityEngine;

[System.Serializable]
public class quickLoader : MonoBehaviour
{
	public quickLoader() {}
	public virtual void Start()
	{
		Application.LoadLevel("title");
	}
	public virtual void Main() {}
}
