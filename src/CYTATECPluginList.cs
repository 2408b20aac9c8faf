using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CYTATECPluginList : MonoBehaviour {

    /// <summary>
    /// Inspector-edited list pairing objects with a PLUGINS entry.
    /// </summary>
    public List<CYTATECPluginListData> pluginList = new List<CYTATECPluginListData>();

    // Use this for initialization
    void Start () {
	
    }

    // Update is called once per frame
    void Update () {
	
    }

}
