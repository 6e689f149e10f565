using UnityEngine;

/// <summary>
/// Renders its camera into a picture, for sharing.
/// </summary>
public class RenderTextureCamera : MonoBehaviour
{
	public Texture2D BuildTexture2D()
	{
		Camera cam = GetComponent<Camera>();
		Texture2D texture = new Texture2D( cam.pixelWidth, cam.pixelHeight );
		cam.Render();
		return texture;
	}
}
