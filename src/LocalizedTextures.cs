/*
 * Holds an inspector-assigned GameObject array; the component defines no behaviour of its own.
 */
using UnityEngine;

public class LocalizedTextures : MonoBehaviour 
{

    public GameObject[] SourceObjects;
}
