/*
 * Captures what a set of cameras render. Each camera is rendered into an off-screen texture at the
 * current screen size, and later cameras are layered over earlier ones into one opaque image. A
 * single scene instance is kept in Instance. TakeHiResShot only sets a flag; the next LateUpdate
 * saves a JPG named after the current level, and CaptureNow then clears the flag. getCaptureNow
 * and CameraTextures return textures in memory without writing files and leave them alive.
 */
using UnityEngine;
using System.IO;

public class HiResScreenShots : MonoBehaviour {
	
	public int resWidth = 480;
	public int resHeight = 800;
	public Camera[] cameras;
	private bool takeHiResShot = false;
	
	private static HiResScreenShots instance = null;
	public static HiResScreenShots Instance{
		get{
			return instance;
		}
	}
		
	void Awake()
	{
		// A second copy destroys itself and its GameObject, so Instance keeps pointing at the
		// first.
		if (instance != null && instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
		
		if (cameras.Length == 0)
		{
			Debug.LogError("NO CAMERA SET INHiResScreenShots !");
		}
	}
	
	public static string ScreenShotName(int width, int height) {
		return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png", 
		                     Application.dataPath, 
		                     width, height, 
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}
	
	public void TakeHiResShot() {
		takeHiResShot = true;
	}
	
	void LateUpdate() {
		
		// The flag makes one capture per request, run after the frame's updates.
		if(takeHiResShot)
		{
			CaptureNow(true, "c:\\tmp\\BlobParty\\", "level" + Common.int2String0000(GameManager.Instance.currentLevelIdx+1)+".jpg");
		}
		
	}
	
	public Texture2D getCaptureNow(){
		return CaptureNow(false, string.Empty, string.Empty);
	}
	
	public Texture2D[] getCameraTextures()
	{
		return CameraTextures();
	}
	public Texture2D[] CameraTextures ()
	{
		Texture2D[] textures = new Texture2D[cameras.Length];
		resWidth = Screen.width;
		resHeight = Screen.height;
		for (int i = 0; i < cameras.Length; i++)
		{
			textures[i] = getCameraRenderTexture(cameras[i]);
		}
		return textures;
	}
	
	public bool ScreenshotExists(string path, string filename){
		return File.Exists(path + filename);
	}
	
	public Texture2D CaptureNow(bool saveFile, string path, string filename)
	{
		resWidth = Screen.width;
		resHeight = Screen.height;
		Texture2D finalTexture = null;

		// Camera 0 is the base. Each later camera is composited over the result, and both its
		// temporary render and the previous composite are destroyed, so only the returned texture
		// remains.
		for (int i = 0; i < cameras.Length; i++) {
			if(i==0)	finalTexture = getCameraRenderTexture(cameras[i]);
			else{
				Texture2D tempTexture = getCameraRenderTexture(cameras[i]);
				tempTexture.Apply();
				Texture2D previous = finalTexture;
				finalTexture = AddWatermark(finalTexture, tempTexture);
				Destroy(tempTexture);
				Destroy(previous);
			}
		}
		
		// Encoded at JPG quality 95 even when not saving. Path and filename are concatenated
		// directly, so path needs its trailing separator.
		byte[] bytes = finalTexture.EncodeToJPG(95);
		if(saveFile)
		{   
			if(!Directory.Exists(path)) Directory.CreateDirectory(path); 
			WorkAround.IO.File.WriteAllBytes(path + filename, bytes);
		}
		
		Debug.Log(string.Format("Took screenshot to: {0}", path + filename));
		
		takeHiResShot = false;
		return finalTexture;
	}
	
	public Texture2D combineTextures(Texture2D[] textures){
		Texture2D result;
		result = textures [0];
		for (int i = 1; i < textures.Length; i++) {
			Texture2D tempTexture = getCameraRenderTexture (cameras [i]);
			Texture2D previous = result;
			result = AddWatermark (result, tempTexture);
			Destroy (tempTexture);
			// textures[0] is the caller's; only the blends made here are destroyed.
			if (i > 1) Destroy (previous);
		}
		return result;
	}
	
	private Texture2D getCameraRenderTexture(Camera cam){
		// Uses a 24-bit depth buffer and 8x antialiasing; the size comes from resWidth and
		// resHeight, which callers first set to the screen size.
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		rt.antiAliasing = 8;
		rt.filterMode = FilterMode.Bilinear;
		cam.targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGBA32, false);
		screenShot.filterMode = FilterMode.Bilinear;
		screenShot.anisoLevel = 9;
		screenShot.Apply();
		cam.Render();
		// ReadPixels copies from the active render texture, so rt must become active after
		// rendering and before reading. Both the camera target and the active texture are reset
		// afterwards, so later rendering goes to the screen again.
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		screenShot.Apply();
		return screenShot;
	}
	
	private void mergeTexture(Texture2D back, Texture2D front){
		Color[] backColors = back.GetPixels();
		Color[] frontColors = front.GetPixels();
		for(int i = 0; i < backColors.Length; i++)
		{
			// Premultiplied "over" blend in which multiplying a Color by a float scales alpha too,
			// e.g. white at alpha 0.5 over opaque black gives (0.5,0.5,0.5,1).
			Color premultipliedFore = frontColors[i] * frontColors[i].a;
			Color premultipliedBack = backColors[i] * (1.0f - premultipliedFore.a);
			backColors[i] = premultipliedBack + premultipliedFore;
		}
		back.SetPixels(backColors);
		back.Apply();
	}
	
	private Texture2D CombineTextures(Texture2D aBaseTexture, Texture2D aToCopyTexture)
	{
		int width = aBaseTexture.width;
		int height = aBaseTexture.height;
		
		Texture2D result = new Texture2D(width, height,TextureFormat.RGB24, false);
		
		Color[] basePixels = aBaseTexture.GetPixels();
		Color[] copyPixels = aToCopyTexture.GetPixels();
		Color[] finalPixels = new Color[basePixels.Length];
		
		for(int p = 0, total = basePixels.Length; p < total; p++)
		{
			finalPixels[p] = Color.Lerp(basePixels[p], copyPixels[p], copyPixels[p].a);
		}
		
		result.SetPixels(finalPixels);
		result.Apply(false);
		
		return result;
	}


	Texture2D AddWatermark(Texture2D background,Texture2D watermark)
	{
		Texture2D tex = new Texture2D(background.width, background.height);
		// The watermark is anchored to the top-right corner. Pixels outside it get a transparent
		// colour and keep the background, and the output alpha is forced to 1.
		int wmX = background.width - watermark.width;
		int wmY = background.height - watermark.height;
		for(int x = 0; x < background.width; x++)
		{
			for(int y = 0; y < background.height; y++)
			{
				Color bgColor = background.GetPixel(x,y);
				Color wmColor = new Color(0f,0f,0f,0f);
				
				if(x >= wmX && y >= wmY)
				{
					wmColor = watermark.GetPixel(x,y);
				}
				
				Color finalColor = bgColor * (1.0f - wmColor.a) + wmColor;
				finalColor.a = 1f;
				tex.SetPixel(x,y,finalColor);
			}
		}
		tex.Apply();
		return tex;
	}
}
