/*
 * Holds a method name and the MonoBehaviour that TrackingQueue sends it to once a trackable is
 * found.
 */
using UnityEngine;

[System.Serializable]
public class MessageQueue {
	
	public MessageQueue(string method, MonoBehaviour mono){
		this.method = method;
		this.mono = mono;
	}
	
	[SerializeField]
	public string method {get;set;}
	public MonoBehaviour mono {get;set;}
	
	
}
