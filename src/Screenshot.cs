/*
 * Captures the screen into a texture and then either keeps it as a saved JPG or throws it away.
 * TakeScreenshotAdvanced starts a coroutine that hides the restricted UI panels, shows a watermark
 * panel and fires the camera flash. At the end of a frame it reads the screen into a texture and
 * raises the static OnScreenshot event. The texture then waits for one of two calls.
 * SaveImageToDisk encodes and writes it, brings the UI back, moves the file into the gallery
 * folder and opens the share sheet. DiscardImage destroys it and restores the hidden panels, which
 * _savedPanels holds in the meantime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class Screenshot : MonoBehaviour {
	
	/// <summary>
	/// Filled by Instance on its first read. While it is still null, each later read searches the
	/// scene again.
	/// </summary>
	private static Screenshot instance;
	
	private Screenshot() {
	}
	
	#region Public Variables
	
		public UIManager uiManager;
	
	#endregion
	
	#region Private Variables
	
		private Type imageType;
		private CameraFlash flash;
		private Texture2D rawScreen;
		private UIPanel _watermarkPanel;
		
		/// <summary>
		/// Panels hidden by the current capture. HideAllUIPanels fills this list, and
		/// RestoreSavedPanels or ResetSavedPanels empties it.
		/// </summary>
		private List<UIPanelAddon> _savedPanels = new List<UIPanelAddon>();
		
		/// <summary>
		/// Filled once in Awake, so a panel created after Awake is never hidden during a capture.
		/// </summary>
		private UIPanelAddon[] allPanels = new UIPanelAddon[0];
	
	#endregion
	
	#region Events
	
		public delegate void OnScreenshotEvent();
		/// <summary>
		/// Raised by the capture coroutine once the pixels are applied and screenshot is set.
		/// UIButtonAddon subscribes just before each capture and removes its handler when the event
		/// fires.
		/// </summary>
		public static event OnScreenshotEvent OnScreenshot;
	
	#endregion
	
	#region Getters and Setters
	
		public static Screenshot Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType(typeof(Screenshot)) as Screenshot;
				}
				return instance;	
			}
		}
	
		public Texture2D screenshot {
			get; 
			private set;
		}
		
		/// <summary>
		/// The value starts with "/screenshot_", for example "/screenshot_QXB", so it is appended
		/// straight onto a folder path.
		/// </summary>
		public string screenshotName {
			get {
				return _screenshotName;	
			}
		}
		
		private string _screenshotName {
			get;
			set;
		}
		
		public string screenshotPath {
			get;
			private set;
		}
		
		/// <summary>
		/// ToArray returns a copy, so changing the returned array leaves the list unchanged.
		/// </summary>
		public UIPanelAddon[] savedPanels {
			get { return _savedPanels.ToArray(); }
		}
		
	#endregion
	
	#region Device
	
		public enum Quality {
			High = 0,
			Medium = 1,
			Low = 2	
		}
		
		public enum Type {
			JPG = 0
		}
	
	#endregion
	
	#region MonoBehaviour Functions
	
		private void Awake() {
			
			flash = FindObjectOfType(typeof(CameraFlash)) as CameraFlash;
			allPanels = FindObjectsOfType(typeof(UIPanelAddon)) as UIPanelAddon[];
			
		}
		
		private void Start() {
		}
		
	#endregion
	
	#region Coroutines
	
		/// <summary>
		/// The watermark goes to full alpha before the read and back to 0 right after it, so it
		/// appears in the image but not on screen afterwards. The first wait lasts the flash
		/// duration plus 0.1 seconds.
		/// </summary>
		private IEnumerator _TakeScreenshotAdvanced(ScreenshotParams param) {
			
			{
				// The watermark panel is passed in so that it is not hidden along with the others.
				HideAllUIPanels(param.panel);
				_watermarkPanel = param.panel;
				_watermarkPanel.enabled = true;
				_watermarkPanel.alpha = 1f;
				
				// Sets _screenshotName to "/screenshot_" plus three letters A to Z, giving 17,576
				// possible names. Two captures can get the same name; the save draws again when
				// the gallery folder already holds it.
				GenerateStringNotThreadSafe(3);
				screenshotPath = Application.persistentDataPath + _screenshotName + ".jpg";
				
				flash.Flash();
				
				yield return new WaitForSeconds(CameraFlash.flashSpeed + 0.1f);
	    		
				
				// Sized to the current screen, with no mipmaps, so it matches the full-screen
				// rectangle that ReadPixels reads.
				rawScreen = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				
				
				// ReadPixels needs the frame to be fully rendered, and WaitForEndOfFrame resumes
				// only after that, when the watermark has been drawn.
				yield return new WaitForEndOfFrame();
		    	
				rawScreen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
				
				_watermarkPanel.alpha = 0f;
				
				// Tracking stays off from here until the image is accepted in _SaveImageToDisk or
				// rejected in DiscardImage.
				uiManager.EnableQCAR(false);
				
				Activity.Instance.Show("Processing Screenshot");
				
				yield return new WaitForSeconds(0.5f);
				
				// Apply uploads the pixels that ReadPixels wrote, so that later texture users see
				// them.
				rawScreen.Apply();
				imageType = param.type;
				// screenshot and rawScreen now refer to the same texture object.
				screenshot = rawScreen;
				
				Activity.Instance.Hide();
				
				// With no listener, only a warning is logged, and the texture still waits for a
				// save or a discard.
				if (OnScreenshot != null) {
					OnScreenshot();
				}
				else {
					Debug.LogWarning("You are not listening for this event!");
				}
				
				
			}
			
			
		}
		
		/// <summary>
		/// A panel is hidden only when it is visible (alpha above 0), has applyRestrictions set and
		/// is not the watermark. Clearing the list first drops panels remembered by an earlier
		/// capture that was never restored.
		/// </summary>
		private void HideAllUIPanels(UIPanelAddon watermarkPanel) {
			
			_savedPanels.Clear();
			
			foreach (UIPanelAddon panel in allPanels) {
				
				if (panel.alpha > 0 
					&& panel.applyRestrictions 
					&& panel != watermarkPanel) {
					_savedPanels.Add(panel);
					panel.alpha = 0;	
					panel.enabled = false;
				}
			}
		}
		
		private IEnumerator EncodePNG() {
			
			Debug.Log("Encode PNG");
			
			Activity.Instance.Show("Encoding Screenshot...");
			
			yield return new WaitForSeconds(0.5f);
			
			screenshotBytes = screenshot.EncodeToPNG();
			
			Activity.Instance.Hide();
			
		}
		
		private byte[] screenshotBytes = new byte[0];
		
		/// <summary>
		/// The steps run in this order: encode, write to persistent data, destroy the texture,
		/// restore the UI and tracking, then pick a free gallery name, move the file and share it.
		/// </summary>
		private IEnumerator _SaveImageToDisk(bool saveImageToDisk) {
			
			Activity.Instance.Show("Encoding Screenshot...");
					
			yield return new WaitForSeconds(0.25f);
			
			// Encodes at quality 80. The loop below polls isDone once per frame until the encoder
			// finishes.
			JPGEncoder encoder = new JPGEncoder(screenshot,80);
			encoder.doEncoding();
			
			while (!encoder.isDone){
				yield return null;
			}
			
			byte[] bytes = encoder.GetBytes();
			
			Activity.Instance.Show("Saving Screenshot...");
			
			yield return new WaitForSeconds(0.5f);
			
			Debug.Log("Writing to disk at: " + screenshotPath);
			
			File.WriteAllBytes(screenshotPath, bytes);
			
			// screenshot points to this same texture, so it is destroyed here as well.
			Destroy(rawScreen);
			
			
			Activity.Instance.Hide();
			
			uiManager.EnableQCAR(true);
			
			uiManager.ShowExperienceUI();
			
			RestoreSavedPanels();
			
			uiManager.SetCaptureMode(false);
			
			uiManager.EnableScanframe();
			
			string directory = "/sdcard/Pictures/Screenshots";
			
			// File.Move refuses an existing destination, so a name already in the gallery folder
			// is drawn again and no saved picture is overwritten.
			while (File.Exists(directory + _screenshotName + ".jpg")) {
				GenerateStringNotThreadSafe(3);
			}
			
			string destination = directory + _screenshotName + ".jpg";
			
			// The move and share happen only when the write left a file. The folder is created
			// first because File.Move needs the target directory to exist.
			if (File.Exists(screenshotPath)) {
				
				if (!Directory.Exists(directory)) {
					Directory.CreateDirectory(directory);	
				}
					
				File.Move(screenshotPath, destination);		
				
				Debug.Log("External file location at: " + destination);
				
				CYTATECSocialAndroid.Instance.ShareToAndroid(shareMessage, destination);
			}
			
			
			
			// Frees assets that nothing references any more, such as the texture destroyed above.
			Resources.UnloadUnusedAssets();
			
			
		}
	
	#endregion
	
	#region Helpers
	
		private const string shareMessage = "Celebrating Batman's 75th Anniversary, with the Bat, himself!";
	
		private IEnumerator _AndroidFBShare() {
			CYTATECSocialAndroid.Instance.ShareToFacebook(shareMessage, screenshotPath);
			yield break;
		}
		
		private IEnumerator _AndroidTwitterShare() {
			CYTATECSocialAndroid.Instance.ShareToTwitter(shareMessage, screenshotPath);
			yield break;
		}
	
		private static readonly System.Random SingleRandom = new System.Random();
	
		/// <summary>
		/// Next(65, 91) excludes its upper bound, so it returns 65 to 90, the codes for 'A' to 'Z'.
		/// </summary>
		private char GenerateChar(System.Random rng) {
			return (char)rng.Next(65,91);
		}
		
		private string GenerateString(System.Random rng, int length) {
			char[] chars = new char[length];
			for (int i = 0; i < length; i++){
				chars[i] = GenerateChar(rng);
			}
			return new string(chars);
		}
		
		/// <summary>
		/// Stores the full name in _screenshotName and returns only the letters. For example, the
		/// letters "KDW" give the name "/screenshot_KDW".
		/// </summary>
		private string GenerateStringNotThreadSafe(int length) {
			string returnValue = GenerateString(SingleRandom, length);
			_screenshotName = "/screenshot_" + returnValue;
			return returnValue;
		}
	
	#endregion
	
	#region Public Functions
	
		public void TakeScreenshot(Type mType) {
			
		}
		
		public void ResetSavedPanels() {
			_savedPanels.Clear();
		}
	
		/// <summary>
		/// The coroutine runs on this component, so deactivating or destroying its GameObject stops
		/// the capture partway through.
		/// </summary>
		public void TakeScreenshotAdvanced(ScreenshotParams param) {
			StartCoroutine("_TakeScreenshotAdvanced", param);
		}
	
		/// <summary>
		/// Each panel comes back at alpha 1, not at whatever alpha it had before it was hidden.
		/// </summary>
		public void RestoreSavedPanels() {
			foreach (UIPanelAddon panel in savedPanels) {
				panel.enabled = true;
				panel.alpha = 1f;	
			}
			
			_savedPanels.Clear();
		}
		
		public void SaveImageToDisk(bool saveImage) {
			StartCoroutine("_SaveImageToDisk", saveImage);
		}
		
		
		public void AndroidFBShare() {
			StartCoroutine("_AndroidFBShare");
		}
		
		public void AndroidTwitterShare() {
			StartCoroutine("_AndroidTwitterShare");
		}
		
		/// <summary>
		/// This is the reject path. It frees the texture, turns tracking back on and restores the
		/// panels. It does not call the uiManager experience, capture-mode or scan-frame methods
		/// that the save path calls.
		/// </summary>
		public void DiscardImage() {
			Debug.Log ("Discarded image");
			Destroy(screenshot);
			
			Destroy(rawScreen);
			
			screenshot = null;
			
			uiManager.EnableQCAR(true);
			
			RestoreSavedPanels();
			
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Returns the bytes last stored by EncodePNG, or an empty array before that.
		/// </summary>
		public byte[] GetScreenshotBytes() {
			return screenshotBytes;	
		}
		
		public UIPanelAddon[] GetSavedPanels() {
			return _savedPanels.ToArray();	
		}
	
	#endregion
}
