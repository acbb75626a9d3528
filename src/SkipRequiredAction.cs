using UnityEngine;

public class SkipRequiredAction : MonoBehaviour 
{
    /// <summary>
    /// Only holds this reference; Start and Update here do nothing.
    /// </summary>
    public ConditionHelper SkipAction;
	
    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
