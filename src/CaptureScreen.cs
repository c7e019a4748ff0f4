/*
 * Renders the main camera into an off-screen 1024x600 texture on request and hands the pixels out
 * as a Texture2D. TakeShot or MainCameraTakeShot only set a flag; the render happens in the next
 * LateUpdate, and GetShot copies whatever that texture last held. The static calls all go through
 * the instance stored in Awake.
 */
using UnityEngine;
public class CaptureScreen : MonoBehaviour
{
	private static CaptureScreen ins;
	public static int resWidth = 1024;
	public static int resHeight = 600;
	
	private bool takeShot;
	private RenderTexture captureTexture;
	
	private Texture2D screenShot;

	void Awake()
	{
		ins = this;
	}
	
	void Start()
	{		
		captureTexture = new RenderTexture(resWidth,resHeight,24);
		captureTexture.isPowerOfTwo = false;
		screenShot = new Texture2D (resWidth, resHeight, TextureFormat.RGB24, false);
		
		//first shoot, so animations can blur background
		TakeShot();
	}

	void OnDestroy()
	{
		Object.Destroy(captureTexture);
		Object.Destroy(screenShot);
	}
	
	public void TakeShot()
	{
		takeShot = true;
	}
	
	public static void MainCameraTakeShot()
	{
		ins.takeShot = true;
	}
	
	public static Texture2D GetShot()
	{
		RenderTexture.active = ins.captureTexture;
		ins.screenShot.ReadPixels(new Rect(0,0,resWidth,resHeight),0,0);
		ins.screenShot.Apply();
		RenderTexture.active = null;
		
		return ins.screenShot;
	}
	
	void LateUpdate()
	{
		if(takeShot)
		{
			Camera.main.targetTexture = captureTexture;
			Camera.main.Render();
			Camera.main.targetTexture = null;
			Camera.main.ResetAspect();
			
			takeShot = false;
		}
	}
}
