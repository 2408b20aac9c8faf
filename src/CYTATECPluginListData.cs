/*
 * Pairs a scene object with a PLUGINS value; the constructor stores both.
 */
using UnityEngine;

[System.Serializable]
public class CYTATECPluginListData {

	public GameObject obj;
	public PLUGINS plugin;
	
	public CYTATECPluginListData( GameObject newObj, PLUGINS newPlugin ){
		
		obj = newObj;
		plugin = newPlugin;
	}
	
}
