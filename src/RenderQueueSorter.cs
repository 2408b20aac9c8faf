/*
 * In Awake, copies each group's queue number into the renderQueue of every non-null material in
 * that group, then destroys this component. Materials are shared, so every renderer using them is
 * affected.
 */
using UnityEngine;

public class RenderQueueSorter : MonoBehaviour {

	[System.Serializable]
	public class QueueGroup {
		public int queue;
		public Material[] materials;
	}

	public QueueGroup[] queueGroups;
	static bool queuesSet = false;

	void Awake () {
		if(queuesSet){
			Destroy(this);
		} else {
			for (int i = 0; i < queueGroups.Length; i++) {
				QueueGroup group = queueGroups[i];
				for (int k = 0; k < group.materials.Length; k++) {
					if(group.materials[k] != null){
						group.materials[k].renderQueue = group.queue;
					}
				}
			}
			Destroy(this);
		}
	}

}
