/*
 * Defines a serializable image-and-state pair, and a component that holds an array of those pairs
 * plus an index.
 */
using UnityEngine;

[System.Serializable]
public class ImageAndState
{
    private ShowHide Image;
    private States_t State;
}

public class NAWPCamera : MonoBehaviour 
{
    public ImageAndState[] ImageList;
    public int CurrentImage;
}
