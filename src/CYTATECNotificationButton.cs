/*
 * Holds one notification button's colours, 1-based value and listener, and tints its widget on
 * hover and press. On click it closes the Notification panel and sends NotificationClicked with
 * the value to the listener. CYTATECNotification fills these in through the setters before showing
 * the button.
 */
using UnityEngine;

public class CYTATECNotificationButton : MonoBehaviour {
	
	private int buttonValue;
	
	public UILabel buttonName { get; set; }
	public UIWidget buttonWidget { get; set; }
	public UIWidget labelWidget { get; set; }
	
	//set this to the object that wants the event triggered (sends message of NotificationClicked)
	public GameObject eventListener;
	
	Color normal;
	Color hover;
	Color pressed;
	Color disabled;

	UIHelper helper;
	
	void Awake () {
		
		buttonName = GetComponentInChildren<UILabel>();
		buttonWidget = GetComponent<UIWidget>();
		// The label's widget: GetComponentInChildren<UIWidget> would find the button's own first.
		labelWidget = buttonName;
		helper = UIHelper.Instance;
		
	}
	
	public void setButtonValue( int value ) {
		
		buttonValue = value;
	}
	
	public void setGameObject( GameObject obj ){
	
		eventListener = obj;
	}
	
	void OnClick(){
		
		helper.ClosePanelByID("Notification");
		// eventListener must be set, and Unity's SendMessage logs an error if no
		// NotificationClicked receiver exists on it.
		eventListener.SendMessage("NotificationClicked", buttonValue);
	}
	
	public void SetProperties( Color newNormal, Color newHover, Color newPressed, Color newDisabled ){
		
		normal = newNormal;
		hover = newHover;
		pressed = newPressed;
		disabled = newDisabled;
	}
	
	void OnHover( bool isOver){
		
		if(isOver){
			buttonWidget.color = hover;
		} else {
			buttonWidget.color = normal;
		}
	}
	
	void OnPress(bool isPressed){
		
		if(isPressed){
			buttonWidget.color = pressed;
		} else {
			buttonWidget.color = normal;
		}
	}
	
	/// <summary>
	/// Only the tint changes; OnClick still runs whatever colour is shown.
	/// </summary>
	public void SetEnabled(){
		buttonWidget.color = normal;
	}
	
	public void SetDisabled(){
		buttonWidget.color = disabled;
	}

}
