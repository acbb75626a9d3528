/*
 * Tags a gem with the FPEType that FinalPuzzleGame compares against its win patterns.
 */
using UnityEngine;

public class FinalPuzzleElement : MonoBehaviour 
{
	public FPEType Type;
}
