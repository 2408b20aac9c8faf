/*
 * Shows a notification panel with a title, a message and up to four buttons, and routes a click
 * back to a chosen GameObject. Awake caches the labels, grid, anchor and the four button slots by
 * their scene names. Each Trigger overload opens the Notification panel through UIHelper, hides
 * unused slots and sizes the grid so the buttons split the window width. It then configures each
 * used CYTATECNotificationButton with its colours, title, 1-based value and listener.
 * CYTATECNotiButtonProperties holds one button's title and colours, which default to an empty
 * title and black.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CYTATECNotiButtonProperties{
	
	public string title;
	public Color normal;
	public Color hover;
	public Color pressed;
	public Color disabled;
	
	public CYTATECNotiButtonProperties(){
		title = string.Empty;
		normal = Color.black;
		hover = Color.black;
		pressed = Color.black;
		disabled = Color.black;
	}
}

public class CYTATECNotification : MonoBehaviour {
	
	private static CYTATECNotification instance;
	private int maxButtons = 4;

	//set in the inspector
	[SerializeField]	private string _title;
	[SerializeField]	private string _message;
	[SerializeField]	private int _numButtons;
	[SerializeField]	List<CYTATECNotiButtonProperties> _buttonProperties;
	[SerializeField]	GameObject _notificationObject;

	//set in awake
	private UIGrid buttonGrid;
	private UIAnchor gridAnchor;
	
	private UILabel titleObject;
	private UILabel messageObject;
	
	private UIWidget windowDimensions;
	
	private GameObject[] buttonList;
	private CYTATECNotificationButton[] noteList;
	private UIHelper helper;
	
	//for full list plugins
	public bool createdFromPlugins = false;
	
	private CYTATECNotification(){}
	
	//properties
	public static CYTATECNotification Instance{
		get {
			// Finds the first CYTATECNotification in the scene on first use and caches it; if none
			// exists, this returns null.
			if(instance == null){
				instance = FindObjectOfType(typeof(CYTATECNotification)) as CYTATECNotification;
			}
			
			return instance;
		}
	}
	
	
	public string title { get { return _title; } set { _title = value; } }
	public string message { get { return _message; } set { _message = value; } }
	public int numButtons { get { return _numButtons; } set { _numButtons = value; } }
	public List<CYTATECNotiButtonProperties> buttonProperties { get { return _buttonProperties; } set { _buttonProperties = value; } }
	public GameObject notificationObject { get { return _notificationObject; } set { _notificationObject = value; } }
	
	
	void Awake () {
		// These lookups go by name, so Title, Message, ButtonGrid, ButtonAnchor and NoteButton1 to
		// NoteButton4 must exist and be active when Awake runs, otherwise GetComponent is called
		// on null.
		titleObject = GameObject.Find("Title").GetComponent<UILabel>();
		messageObject = GameObject.Find("Message").GetComponent<UILabel>();
		buttonGrid = GameObject.Find("ButtonGrid").GetComponent<UIGrid>();
		gridAnchor = GameObject.Find("ButtonAnchor").GetComponent<UIAnchor>();
		
		windowDimensions = GetComponent<UIWidget>();
		
		buttonList = new GameObject[maxButtons];
		noteList = new CYTATECNotificationButton[maxButtons];
		
		buttonList[0] = GameObject.Find("NoteButton1");
		buttonList[1] = GameObject.Find("NoteButton2");
		buttonList[2] = GameObject.Find("NoteButton3");
		buttonList[3] = GameObject.Find("NoteButton4");
		
		for(int i = 0; i < maxButtons; i++){
			noteList[i] = buttonList[i].GetComponent<CYTATECNotificationButton>();

		}
		
		helper = UIHelper.Instance;

	}
	
	
	/// <summary>
	/// Uses the inspector title, message, notificationObject and button settings; numButtons must
	/// be 1 to maxButtons, and buttonProperties must hold at least that many entries.
	/// </summary>
	public void Trigger(){
		
		helper.OpenPanelByID("Notification");

		// Slots above the requested count are hidden; the loop below shows the ones in use.
		for(int i = maxButtons; i > numButtons; i--){
			buttonList[i-1].SetActive(false);
		}
		
		titleObject.text = title;
		messageObject.text = message;
		
		// Integer division splits the width evenly: a 600-wide window with 3 buttons gives 200 per
		// cell, and a 700-wide window gives 233 with the remainder dropped; a count of zero
		// divides by zero.
		buttonGrid.cellWidth = windowDimensions.width / numButtons;
		buttonGrid.maxPerLine = numButtons;
		
		// The offset is half a cell: 600 / (3 * 2) = 100.
		gridAnchor.pixelOffset.x = windowDimensions.width / ( numButtons * 2 );
		gridAnchor.pixelOffset.y = 37f;
		
		for(int i = 0; i < numButtons; i++){
			
			buttonList[i].SetActive(true);
			//send the color values to the listener, sets the enabled value of the button
			noteList[i].SetProperties( buttonProperties[i].normal, buttonProperties[i].hover, buttonProperties[i].pressed, buttonProperties[i].disabled );
			noteList[i].SetEnabled();

			noteList[i].buttonName.text = buttonProperties[i].title;
			// Values start at 1, and this is the number the button sends with NotificationClicked.
			noteList[i].setButtonValue( i+1 );
			noteList[i].setGameObject(notificationObject);
			
			// A button takes 85% of its cell and its label 85% of the button, truncated, so a 200
			// cell gives 170 and then 144.
			noteList[i].buttonWidget.width = (int)(buttonGrid.cellWidth * 0.85);
			
			noteList[i].labelWidget.width = (int)(noteList[i].buttonWidget.width * 0.85);

			buttonList[i].name = buttonProperties[i].title+" Button";

			buttonList[i].transform.localScale = Vector3.one;
		}
		
		// Lays out the active buttons once their widths and the cell width are set.
		buttonGrid.Reposition();
		
	}
	
	/// <summary>
	/// Same steps as the first Trigger, with caller-supplied texts and listener; the count, titles
	/// and colours still come from numButtons and buttonProperties.
	/// </summary>
	public void Trigger( string title, string message, GameObject obj ){

		helper.OpenPanelByID("Notification");

		for(int i = maxButtons; i > numButtons; i--){
			buttonList[i-1].SetActive(false);
		}
		
		titleObject.text = title;
		messageObject.text = message;
		
		buttonGrid.cellWidth = windowDimensions.width / numButtons;
		buttonGrid.maxPerLine = numButtons;
		
		gridAnchor.pixelOffset.x = windowDimensions.width / ( numButtons * 2 );
		gridAnchor.pixelOffset.y = 37f;
		
		for(int i = 0; i < numButtons; i++){
			
			buttonList[i].SetActive(true);
			//send the color values to the listener, sets the enabled value of the button
			noteList[i].SetProperties( buttonProperties[i].normal, buttonProperties[i].hover, buttonProperties[i].pressed, buttonProperties[i].disabled );
			noteList[i].SetEnabled();

			noteList[i].buttonName.text = buttonProperties[i].title;
			noteList[i].setButtonValue( i+1 );
			noteList[i].setGameObject(obj);
			
			noteList[i].buttonWidget.width = (int)(buttonGrid.cellWidth * 0.85);
			
			noteList[i].labelWidget.width = (int)(noteList[i].buttonWidget.width * 0.85);

			buttonList[i].name = buttonProperties[i].title+" Button";

			buttonList[i].transform.localScale = Vector3.one;
		}
		
		buttonGrid.Reposition();

	}
	
	/// <summary>
	/// The count comes from buttonTitles.Length, which must be 1 to maxButtons. buttonColors needs
	/// one row per title and four columns in the order normal, hover, pressed, disabled. Mismatched
	/// row counts log an error and return before the panel opens.
	/// </summary>
	public void Trigger( string title, string message, string[] buttonTitles, Color[,] buttonColors, GameObject obj ){

		if(buttonTitles.Length != buttonColors.GetLength(0) ){
			Debug.LogError("Trigger() - Please supply the same amount of button titles and color sets");
			return;
		}
		
		helper.OpenPanelByID("Notification");

		for(int i = maxButtons; i > buttonTitles.Length; i--){
			buttonList[i-1].SetActive(false);
		}
		
		titleObject.text = title;
		messageObject.text = message;
		
		buttonGrid.cellWidth = windowDimensions.width / buttonTitles.Length;
		buttonGrid.maxPerLine = buttonTitles.Length;
		
		gridAnchor.pixelOffset.x = windowDimensions.width / ( buttonTitles.Length * 2 );
		gridAnchor.pixelOffset.y = 37f;
		
		for(int i = 0; i < buttonTitles.Length; i++){
			
			buttonList[i].SetActive(true);
			//send the color values to the listener, sets the enabled value of the button
			noteList[i].SetProperties( buttonColors[i,0], buttonColors[i,1], buttonColors[i,2], buttonColors[i,3] );
			noteList[i].SetEnabled();

			noteList[i].buttonName.text = buttonTitles[i];
			noteList[i].setButtonValue( i+1 );
			noteList[i].setGameObject(obj);
			
			noteList[i].buttonWidget.width = (int)(buttonGrid.cellWidth * 0.85);
			
			noteList[i].labelWidget.width = (int)(noteList[i].buttonWidget.width * 0.85);

			buttonList[i].name = buttonTitles[i]+" Button";

			buttonList[i].transform.localScale = Vector3.one;
		}
		
		buttonGrid.Reposition();

	}
	
}
