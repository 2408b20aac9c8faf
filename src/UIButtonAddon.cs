/*
 * A configurable button whose serialized ButtonType selects the one action that OnClick performs.
 * The actions include opening or closing panels through UIHelper, driving the Screenshot capture,
 * accept and reject steps, sharing, pausing, loading a level, tweening an object with iTween and
 * enabling or disabling other buttons. Most fields are set in the inspector and matter only for
 * one or two ButtonType values. Disable and Enable gate OnClick through _isEnabled and dim the
 * child labels and sprites that Start collects. ForceTrackingCheck opens panels and sends a
 * message straight away when a trackable is current, or hands them to TrackingQueue to run once
 * one is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Bravatec/UI/UIButtonAddon")]
public class UIButtonAddon : MonoBehaviour {

	#region Enums
	
		public enum ButtonType {
			OpenPanels = 0,
			ClosePanels = 1,
			WebLink = 2,
			InvokeMethod = 3,
			Screenshot = 4,
			DestroyGameObject = 5,	
			Pause = 6,
			ForceTrackingCheck = 7,
			LoadLevel = 8,
			Social = 9,
			Animate = 10,
			SetMaterialColor = 11,
			EnableButtons = 12,
			Notification = 13,
			PlayAnimation = 14
		}
		
		/// <summary>
		/// Selects which stage of the Screenshot flow a Screenshot button drives: starting a
		/// capture, saving it or discarding it.
		/// </summary>
		public enum ScreenshotHandler {
			TakeScreenshot = 0, 
			AcceptScreenshot = 1,	
			RejectScreenshot = 2
		}
		
		/// <summary>
		/// Email opens a mailto link. The other three hand socialMessage and the path of the last
		/// capture to the Android sharing singleton.
		/// </summary>
		public enum SocialType {
			Email = 0,
			Facebook = 1,
			Twitter = 2,
			ShareSheet = 3
		}
		
	
	#endregion
	
	#region Public Variables
	
			[SerializeField]
			private ButtonType _buttonType;
			[SerializeField]
			private Screenshot.Type _screenshotType;
			[SerializeField]
			private Screenshot.Quality _screenshotQuality;
			[SerializeField]
			private ScreenshotHandler _screenshotHandler;
			[SerializeField]
			private SocialType _socialType;
		
			
			[SerializeField]
			private string _webLink = string.Empty;
			public string webLink { get { return _webLink; } set { _webLink = value; } }
			
			[SerializeField]
			private string _methodInvoke = string.Empty;
			public string methodInvoke {get {return _methodInvoke; } set { _methodInvoke = value; } }
			
			[SerializeField]
			private string _methodInvokeObj = string.Empty;
			public string methodInvokeObj {get {return _methodInvokeObj;} set { _methodInvokeObj = value; } }
			
			[SerializeField]
			private string _methodInvokeType = string.Empty;
			public string methodInvokeType {get {return _methodInvokeType; } set { _methodInvokeType = value; } }
		
			[SerializeField]
			private string _methodInvokeClass = string.Empty;
			public string methodInvokeClass {get {return _methodInvokeClass; } set { _methodInvokeClass = value; } }
			
			[SerializeField]
			private string _sendMessageMethod = string.Empty;
			public string sendMessageMethod {get {return _sendMessageMethod;} set { _sendMessageMethod = value; } }
			
			[SerializeField]
			private string _loadLevel = string.Empty;
			public string loadLevel {get {return _loadLevel; } set { _loadLevel = value; } }
			
			[SerializeField]
			private string _socialMessage = string.Empty;
			public string socialMessage { get { return _socialMessage; } set { _socialMessage = value; } }
			
			[SerializeField]
			private string _socialEmailSubject = string.Empty;
			public string socialEmailSubject { get { return _socialEmailSubject; } set { _socialEmailSubject = value; } }
			
			[SerializeField]
			private string _message = string.Empty;
			public string message {get {return _message; } set { _message = value;}}
			
			[SerializeField]
			private bool _animate;
			public bool animate {get {return _animate; } set { _animate = value; }}
			
			[SerializeField]
			private bool _closeCurrentPanel;
			public bool closeCurrentPanel {get {return _closeCurrentPanel; } set { _closeCurrentPanel = value; } }
			
			[SerializeField]
			private bool _pause;
			public bool pause {get {return _pause; } set {_pause = value;}}
			
			[SerializeField]
			private bool _isToggle;
			/// <summary>
			/// Read only by Animate with AnimateTo. It alternates between pos and the local
			/// position stored in Start.
			/// </summary>
			public bool isToggle {get {return _isToggle; } set {_isToggle = value; } }
			
			[SerializeField]
			private bool _methodInvokeClassLookup;
			public bool methodInvokeClassLookup {
				get { return _methodInvokeClassLookup; } set {_methodInvokeClassLookup = value; } }
			
			/// <summary>
			/// When set, the first ForceTrackingCheck run marks the SendMessage step as done, and
			/// later runs skip it.
			/// </summary>
			[SerializeField]
			private bool _sendMessageOneShot;
			public bool sendMessageOneShot {
				get { return _sendMessageOneShot; } set { _sendMessageOneShot = value; } }
			
			[SerializeField]
			private bool _foldout = true;
			public bool foldout {
				get { return _foldout; } set { _foldout = value; }
			}
			
			/// <summary>
			/// EnableButtons reads this to choose between Enable and Disable. The accept handler
			/// passes it to SaveImageToDisk.
			/// </summary>
			[SerializeField]
			private bool _enable;	
			public bool enable {get {return _enable; } set { _enable = value; } }
		
		
			[SerializeField]
			private bool[] _animateList = new bool[0];
			public bool[] animateList {
				get { return _animateList; } set { _animateList = value; }
			}
		
		
			[SerializeField]
			private float _animateTime = 0;
			public float animateTime { get {return _animateTime; } set {_animateTime = value;}}
			
			[SerializeField]
			private float _openPanelDelay = 0;
			public float openPanelDelay {get {return _openPanelDelay; } set { _openPanelDelay = value; }}
			
			[SerializeField]
			private float _animDist;
			public float animDist { get { return _animDist; } set { _animDist = value;} } 
			
			[SerializeField]
			private float _loadLevelFadeSeconds = 1f;
			public float loadLevelFadeSeconds {
				get { return _loadLevelFadeSeconds; } set { _loadLevelFadeSeconds = value; }
			}
			
			[SerializeField]
			private float _delay = 0;
			public float delay {get {return _delay; } set {_delay = value;}}
			
			
			[SerializeField]
			private int _index = 0;
			public int index {get {return _index; } set {_index = value; }}
			
			
			[SerializeField]
			private MonoBehaviour _mono;
			public MonoBehaviour mono {get {return _mono; } set {_mono = value;}}
			
			[SerializeField]
			private MonoBehaviour _sendMessageMono;
			public MonoBehaviour sendMessageMono { get {return _sendMessageMono;} set { _sendMessageMono = value;}}
			
			[SerializeField]
			private GameObject _gameObj;
			public GameObject gameObj {get {return _gameObj; } set {_gameObj = value; }}
			
			[SerializeField]
			private Vector3 _pos;
			public Vector3 pos {get {return _pos; } set {_pos = value;}}
			
			[SerializeField]
			private Material _mat;
			public Material mat { get { return _mat; } set { _mat = value; }}
			
			[SerializeField]
			private Color _color;
			public Color color {get {return _color;} set {_color = value; }}
			
			[SerializeField]
	        private UIPanelAddon[] _panels = new UIPanelAddon[0];
			public UIPanelAddon[] panels {
				get { return _panels; } set { _panels = value; }
			}
		
			[SerializeField]
			private UIButtonAddon[] _uiButtonAddons = new UIButtonAddon[0];			
			public UIButtonAddon[] uiButtonAddons {
				get { return _uiButtonAddons; } set { _uiButtonAddons = value; }
			}
			
			[SerializeField]
			private UIPanelAddon _panel;
			public UIPanelAddon panel {
				get { return _panel; } set { _panel = value; }
			}
		
			[SerializeField]
			private AnimateHelper.AnimProtocol _animProtocol;
			public AnimateHelper.AnimProtocol animProtocol {
				get { return _animProtocol; } set { _animProtocol = value; }
			}
			
			[SerializeField]
			private iTween.EaseType _animEaseType;
			public iTween.EaseType animEaseType { get { return _animEaseType; } set { _animEaseType = value; }}
			
			public ButtonType buttonType { get {return _buttonType; } set {_buttonType = value; }}
			
			public Screenshot.Type screenshotType { get { return _screenshotType; } set { _screenshotType = value; }}
			
			public Screenshot.Quality screenshotQuality { get { return _screenshotQuality; } set { _screenshotQuality = value; }}
			
			public ScreenshotHandler screenshotHandler { get { return _screenshotHandler; } set { _screenshotHandler = value; } }
			
			public SocialType socialType { get { return _socialType; } set { _socialType = value; }}
			
			/// <summary>
			/// This list is static, so every button shares one list of paused sources. A Pause
			/// click on any button resumes the sources that another button paused.
			/// </summary>
			[SerializeField]
			private static List<AudioSource> _audioSources = new List<AudioSource>();
			
		
	#endregion
	
	#region Private Variables
	
		/// <summary>
		/// Collected once in Start, so Enable and Disable depend on Start having run first.
		/// </summary>
		private UILabel[] _childLabels { get; set; }
		private UISprite[] _childSprites { get; set; }
		/// <summary>
		/// Disabled buttons draw their children at half alpha. Enable sets them back to 1.
		/// </summary>
		private const float _childDisabledAlpha = 0.5f;
		/// <summary>
		/// The local position of gameObj when Start ran. A toggling AnimateTo button returns the
		/// object to it.
		/// </summary>
		private Vector3 _storedLocalPos;
		/// <summary>
		/// Flipped on every Animate click, whatever the protocol. Only the AnimateTo toggle reads
		/// it.
		/// </summary>
		private bool _active;
	
	#endregion

	#region MonoBehaviour Functions
	
		private void Start() {
			_childLabels = gameObject.GetComponentsInChildren<UILabel>();
			_childSprites = gameObject.GetComponentsInChildren<UISprite>();
			
			// Animate buttons need gameObj assigned here, because its starting local position is
			// stored once.
			if (buttonType == ButtonType.Animate) {
				_storedLocalPos = gameObj.transform.localPosition;	
			}
		}
		
	
		/// <summary>
		/// Handles all events around UIButtons in the UIManager prefab, as well as the Panels you make with 
		/// your own UIButtonAddons.
		/// 
		/// </summary>
		private void OnClick() {
			
			// A disabled button ignores clicks. The checks below are separate ifs, each comparing
			// buttonType with its own value.
			if (!_isEnabled) {
				return;	
			}
			
			if (buttonType == ButtonType.OpenPanels) {
				OpenPanels();
			}
			
			if (buttonType == ButtonType.ClosePanels) {
				ClosePanels();
			}
			
			if (buttonType == ButtonType.WebLink) {
				Application.OpenURL(webLink);
			}
			
			// With no mono assigned, nothing happens and nothing is logged. DontRequireReceiver
			// means a missing method name raises no error.
			if (buttonType == ButtonType.InvokeMethod && mono) {
				
				if (methodInvoke != string.Empty) {
					mono.SendMessage(methodInvoke, SendMessageOptions.DontRequireReceiver);
				}
				else { 
					Debug.LogWarning("You've defined a monobehaviour script but no method to call - method will not execute!");
				}
			}
			
			if (buttonType == ButtonType.Screenshot) {
				if (screenshotHandler == ScreenshotHandler.TakeScreenshot) {
					// Subscribes before the capture starts. OnScreenshot removes itself after it
					// runs, so each click adds one subscription for that capture.
					Screenshot.OnScreenshot += OnScreenshot;
					
					if (Screenshot.Instance != null) {
						Screenshot.Instance.TakeScreenshotAdvanced(new ScreenshotParams(_screenshotType, _screenshotQuality, _panel));
					}
					else {
						// With no Screenshot in the scene, one is added to this object.
						// AddComponent runs its Awake straight away, and Instance then finds it by
						// searching the scene.
						gameObject.AddComponent<Screenshot>();
						Screenshot.Instance.TakeScreenshotAdvanced(new ScreenshotParams(_screenshotType, _screenshotQuality, _panel));
					}
					
					
				}
				
				if (screenshotHandler == ScreenshotHandler.RejectScreenshot) {
					// Closes the nearest panel above this button, then drops the captured image.
					UIHelper.Instance.ClosePanel(FindParentWithUIPanel());
					
					Screenshot.Instance.DiscardImage();
					
					
				}
				
				if (screenshotHandler == ScreenshotHandler.AcceptScreenshot) {
					UIHelper.Instance.ClosePanel(FindParentWithUIPanel());
					
					// After the enclosing panel closes, _enable is passed on as the save flag.
					Screenshot.Instance.SaveImageToDisk(_enable);
				}
			}
			
			if (buttonType == ButtonType.Social) {
				
				// The "SocialCallback" object that receives the native results is made once.
				if(CYTATECSocialiOSCallback.Instance == null) {
					GameObject callbackObject = new GameObject("SocialCallback"); // name the object.
					
					callbackObject.AddComponent<CYTATECSocialiOSCallback>();
					callbackObject.AddComponent<CYTATECSocialAndroidCallback>();
				}
				
				if (socialType == SocialType.Email) {
					// EscapeDataString percent-encodes spaces, ampersands and similar characters,
					// so "a & b" becomes "a%20%26%20b" and cannot split the query.
					Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(socialEmailSubject) + "&body=" + System.Uri.EscapeDataString(socialMessage));
				}
				
				if (socialType == SocialType.Facebook) {
					// Uses the path of the most recent capture, so a Screenshot instance must
					// exist.
					CYTATECSocialAndroid.Instance.ShareToFacebook(socialMessage, Screenshot.Instance.screenshotPath);
				}
				
				if (socialType == SocialType.Twitter) {
					CYTATECSocialAndroid.Instance.ShareToTwitter(socialMessage, Screenshot.Instance.screenshotPath);
				}
				
				if (socialType == SocialType.ShareSheet) {
					CYTATECSocialAndroid.Instance.ShareToAndroid(socialMessage, Screenshot.Instance.screenshotPath);
				}
		
			}
			
			if (buttonType == ButtonType.DestroyGameObject && gameObj) {
					Destroy(gameObj);
			}
			
			if (buttonType == ButtonType.Pause) {
				// A time scale at or below 0 means the game is paused. That branch restores time
				// and calls Play on the remembered sources, skipping any destroyed since.
				// Otherwise it records only the sources playing now, pauses them and stops time.
				if (Time.timeScale <= 0) {
					Time.timeScale = 1;
					foreach (AudioSource a in _audioSources)
						if (a != null)
							a.Play();
					
					_audioSources.Clear();
				}
				else {
					AudioSource[] audios = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
							
					foreach (AudioSource audio in audios) {
						if (audio.isPlaying) {
							_audioSources.Add(audio);
							audio.Pause(); 
						}
					}
							
					Time.timeScale = 0;
				}
			}
			
			if (buttonType == ButtonType.ForceTrackingCheck) {
				// A coroutine is used because the check first waits a short time.
				StartCoroutine(_ForceTrackingCheck());
			}
			
			if (buttonType == ButtonType.LoadLevel) {
			
				if (!string.IsNullOrEmpty(_loadLevel)) {
					// FindObjectOfType returns null when the scene has no LevelLoadFade; the level
					// is then loaded without a fade.
					LevelLoadFade fade = (LevelLoadFade)FindObjectOfType(typeof(LevelLoadFade));
					
					if (fade) {
						fade.FadeAndLoadLevel(_loadLevel, _loadLevelFadeSeconds);
					}
					else {
						Application.LoadLevel(_loadLevel);
					}
				} 
				else {
					Debug.Log("You need to assign a level name to " + transform.name);
				}
				
				
			}
			
			if (buttonType == ButtonType.Animate) {
				
					// AnimProtocol values other than these two move nothing, but _active still
					// flips below.
					switch (animProtocol) {
						case AnimateHelper.AnimProtocol.AnimateTo:
							if (isToggle) {
								// With pos (0,100,0) and a stored position of (0,0,0), the first
								// click moves the object to (0,100,0) and the second moves it back
								// to (0,0,0). The moves keep alternating like this.
								if (!_active) {
									iTween.MoveTo(_gameObj, iTween.Hash ("position", pos, 
									"time", animateTime, 
									"easetype", animEaseType,
									"islocal", true,
									"delay", delay));
								}
								else {
									iTween.MoveTo(_gameObj, iTween.Hash("position", _storedLocalPos,
									"time", animateTime,
									"easetype", animEaseType,
									"islocal", true,
									"delay", delay));
								}
							}
							else {
								iTween.MoveTo(_gameObj, iTween.Hash ("position", pos,
									"time", animateTime, 
									"easetype", animEaseType,
									"islocal", true,
									"delay", delay));
							}
							break;
						// iTween's MoveFrom places the object at pos and tweens it back to where
						// it was.
						case AnimateHelper.AnimProtocol.AnimateFrom:
							iTween.MoveFrom(_gameObj, iTween.Hash("position", pos,
								"time", animateTime,
								"easetype", animEaseType,
								"islocal", true,
								"delay", delay));
							break;
					}
				
					_active = !_active;
				
			}
			
	
			if (buttonType == ButtonType.SetMaterialColor) {
				
					// Sets the material's "_Color" property. Every renderer that shares this
					// material asset picks up the change.
					mat.SetColor("_Color", color);
				
			}
			
			if (buttonType == ButtonType.EnableButtons) {
				
				// Each listed button is switched the same way, and its children are dimmed or
				// restored.
				if (enable) {
					foreach (UIButtonAddon uiButtonAddon in _uiButtonAddons) {
						uiButtonAddon.Enable();
					}
				}
				else {
					foreach (UIButtonAddon uiButtonAddon in _uiButtonAddons) {
						uiButtonAddon.Disable();	
					}
				}
				
			}
			
			// Reuses _animateTime and _delay as the notification timings. The button does nothing
			// when no Notification instance exists.
			if (buttonType == ButtonType.Notification && Notification.Instance != null) {
				Notification.Instance.ShowNotification(_message, _animateTime, _delay);
			}
		
			if (buttonType == ButtonType.PlayAnimation) {
			
				if (gameObj) {
					// _methodInvoke doubles as the clip name here. The lookup tries the object
					// first, then its children.
					Animation anim = _gameObj.GetComponent<Animation>();
				
					if (anim) {
						anim.Play(_methodInvoke);
					}
					else {
						anim = _gameObj.GetComponentInChildren<Animation>();
						
						if (anim) {
							anim.Play(_methodInvoke);
						}
						else {
							Debug.LogWarning("Could not find an Animation Component in the GameObject or Children Objects!");	
						}
					}
				}
				else {
					Debug.LogWarning("You need to assign a GameObject!");	
				}
			}
		}
		
	#endregion
	
	#region Helper Funtions
	
		private object GetObjectFromString(string text, System.Type type) {
			System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
			
			return converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
		}
		
	#endregion
	
	#region Coroutines
		
		/// <summary>
		/// Per button, so once a one-shot button fires, only that button skips its SendMessage.
		/// </summary>
		private bool _sendMessageHasFiredOneShot = false;
		
		/// <summary>
		/// Checks to see if a Unity Marker is found in the view - if not, we add a message to the queue
		/// for us to use in CustomTrackableEventHandler. When we finally find a marker, the queue will
		/// be executed, then emptied.
		/// 
		/// If We Find a Marker, and there's a method to invoke, we'll invoke it.
		/// </summary>
		/// <returns>The wait for frame.</returns>
		private IEnumerator _ForceTrackingCheck() {
			// A scaled-time wait, so while the game is paused with time scale 0 the check does not
			// run until time resumes.
			yield return new WaitForSeconds(0.01f);
			
			// With no current trackable, the scan frame is shown and the panels and message are
			// queued. TrackingQueue runs them once a marker is found.
			if(CustomTrackableEventHandler.currentTrackable == null) {
				
				ScanFrame.Instance.Show();
				
				if (panels.Length > 0) {
					TrackingQueue.Instance.AddPanelsToOpenQueue(_panels);
				}
				else {
					Debug.LogWarning("There are no panels to add to the queue!");	
				}
				
				if (!_sendMessageHasFiredOneShot) {
					if(_sendMessageMethod != string.Empty && sendMessageMono != null) {
						TrackingQueue.Instance.AddMessageToSendMessageQueue(new MessageQueue(_sendMessageMethod, _sendMessageMono));
					} 
				}
				else {
					Debug.Log("We've already fired the one shot, so bypass our SendMessage Method");	
				}
			}
			else {
				// A trackable is already current, so every listed panel opens now.
				foreach (UIPanelAddon panel in panels) {
					UIHelper.Instance.OpenPanel(panel);
				}
				
				if (!_sendMessageHasFiredOneShot) {
					if (sendMessageMono != null && _sendMessageMethod != string.Empty) {
						_sendMessageMono.SendMessage(_sendMessageMethod, SendMessageOptions.DontRequireReceiver);
					}
					else {
						Debug.LogWarning("You either didn't assign a Monobehaviour or you didn't fill in a method to call!");	
					}
				}
				else {
					Debug.Log("We've already fired the one shot, so bypass the SendMessage Method");
				}
			}
			
			
			// The flag is set after the first run even if no message was actually sent or queued.
			if (_sendMessageOneShot) {
				_sendMessageHasFiredOneShot = true;	
			}
		}
	
	#endregion
		
	#region Helpers
		
		/// <summary>
		/// Closes the current panel (if applicable), and also allows user to close the current panel with a button
		/// </summary>
		private void ClosePanels() {
				
				// When closing the current panel is enabled, empty slots are skipped silently.
				// Otherwise the first empty slot logs a warning and returns, which leaves later
				// panels and the current panel open.
				foreach (UIPanelAddon panelAddon in panels) {
					
					if (!_closeCurrentPanel && !panelAddon) {
						Debug.LogWarning("No panel assigned!");
						return;
					}
					
					if (panelAddon) {
						if (!animate) {
							UIHelper.Instance.ClosePanel(panelAddon);
						}
						else {
							UIHelper.Instance.ClosePanel(panelAddon, new AnimateHelper(animateTime, animProtocol, pos, animDist, animEaseType, delay));
						}
					}
				}
			
				if (_closeCurrentPanel) {
					if (!animate) {
						UIHelper.Instance.ClosePanel(FindParentWithUIPanel());
					}
					else {
						UIHelper.Instance.ClosePanel(FindParentWithUIPanel(), 
							new AnimateHelper(animateTime, animProtocol, pos, animDist, animEaseType, delay));
					}
				}
		}
		
		/// <summary>
		/// Opens up any number of Panels from a UIButtonAddon in the Unity assets.
		/// </summary>
		private void OpenPanels() {
			
				// The first empty slot ends the method. Panels before it stay open, and later
				// panels and the current-panel close are skipped.
				foreach (UIPanelAddon panelAddon in panels) {
					
					if (!panelAddon) {
						Debug.LogWarning("No panel assigned!");
						return; 
					}
					
					if (!animate) {
						UIHelper.Instance.OpenPanel(panelAddon);
					}
					else {
										
						UIHelper.Instance.OpenPanel(panelAddon, 
							new AnimateHelper(animateTime, animProtocol, pos, 
								animDist, animEaseType, delay));
					}
				}
				
				
				// The enclosing panel closes only after the listed panels have been opened. It
				// uses the same animation settings when animate is set.
				if (_closeCurrentPanel) {
					if (!animate) {
						UIHelper.Instance.ClosePanel(FindParentWithUIPanel());
					}
					else {
						UIHelper.Instance.ClosePanel(FindParentWithUIPanel(), 
							new AnimateHelper(animateTime, animProtocol, pos, animDist, animEaseType, delay));
					}
				}
		}
		
		/// <summary>
		/// Returns the direct parent of UIPanelAddon
		/// </summary>
		/// <returns>The parent with UI panel.</returns>
		private UIPanelAddon FindParentWithUIPanel() {
			
			// The search starts at the parent, so a UIPanelAddon on this object itself is never
			// returned. It returns the nearest ancestor that has one, or null when there is none.
			Transform t = transform.parent;
			
			while (t != null) {
				UIPanelAddon uiPanelAddon = t.GetComponent<UIPanelAddon>();
				
				if (uiPanelAddon != null) {
					return uiPanelAddon;	
				}
				
				t = t.transform.parent;
			}
			
			return null;
		}
	#endregion
	
	#region Event Handlers
	
		/// <summary>
		/// Runs once per capture. It loads the new texture into the preview and then unsubscribes
		/// itself.
		/// </summary>
		private void OnScreenshot() {
			PreviewScreenshot.Instance.SetTexture();
			Screenshot.OnScreenshot -= OnScreenshot;
		}
	
	#endregion
	
	#region Public Functions
		
		public void ForceTrackingCheck() {
			StartCoroutine(_ForceTrackingCheck());
		}
		
		/// <summary>
		/// OnClick checks this first. Enable and Disable are the only places that change it.
		/// </summary>
		private bool _isEnabled = true;
		
		public void Disable() {
			_isEnabled = false;
			
			foreach(UISprite sprite in _childSprites) {
				sprite.alpha = _childDisabledAlpha;	
			}
			
			foreach(UILabel label in _childLabels) {
				label.alpha = _childDisabledAlpha;
			}
		}
		
		public void Enable() {
			_isEnabled = true;	
			
			foreach(UISprite sprite in _childSprites) {
				sprite.alpha = 1;	
			}
			
			foreach(UILabel label in _childLabels) {
				label.alpha = 1;	
			}
		}
	
	#endregion
}
