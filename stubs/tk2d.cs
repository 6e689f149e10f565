// Stand-in for the 2D Toolkit components that the game's scripts use: the camera's screen extents,
// tappable items, toggle buttons, scrollable areas, text meshes and a text input.
// Written from its callers; not the toolkit's code.
using UnityEngine;

public class tk2dCamera : Behaviour
{
	public Rect ScreenExtents;
}

public class tk2dUIItem : MonoBehaviour
{
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn { get; set; }
}

public class tk2dUIScrollPage : MonoBehaviour
{
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
}

public class tk2dUITextInput : MonoBehaviour
{
	public string Text { get; set; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = Color.white;

	/// <summary>
	/// Rebuilds the mesh from text and color; the renderer draws nothing here.
	/// </summary>
	public void Commit() { }
}
