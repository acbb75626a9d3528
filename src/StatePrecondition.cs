using UnityEngine;

// A state a Precondition asks for (NONE: no state asked), and which string of the clicked object
// to show when it is missing.
[System.Serializable]
public class StatePrecondition
{
	public States_t State;
	public StringAction_t StringAction;
}
