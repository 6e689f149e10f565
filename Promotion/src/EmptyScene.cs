/*
 * Logs real startup time, requests the Play level, scales this object to cover the camera view
 * while keeping the texture's aspect, and starts the activity indicator.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour 
{
	
	public tk2dCamera cam;
	
	void Start () 
	{	
        DWATTHelper.logEvent("LoadCompleteTime", Time.realtimeSinceStartup.ToString(), "IN");
		Application.LoadLevel("Play");
		StretchScale();
		
		Handheld.StartActivityIndicator();
	}
	
	void StretchScale()
	{
		Texture texture = GetComponent<Renderer>().sharedMaterial.mainTexture;
		Rect bounds = cam.ScreenExtents;	

		float target_asr = (float)texture.width / (float)texture.height;
		float source_asr = bounds.width / bounds.height;
		// This is a cover fit: a 2:1 texture on a 16x9 view gives 2 > 1.78, so the scale is 18x9
		// and the width overflows.
		if (target_asr > source_asr) {
			transform.localScale = new Vector3(bounds.height * target_asr, bounds.height, 1);
		} else {
			transform.localScale = new Vector3(bounds.width, bounds.width / target_asr, 1);
		}	
	}
}
