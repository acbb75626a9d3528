// Stand-in for EZ GUI's SpriteText (a text label) and UIProgressBar: they keep what the scripts set.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public TextAsset font;
	public Material fontMaterial;

	public string Text { get { return text; } set { text = value; } }

	public void SetFont(TextAsset newFontDef, Material newFontMaterial)
	{
		font = newFontDef;
		fontMaterial = newFontMaterial;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
	public float Value { get { return value; } set { this.value = value; } }
}
