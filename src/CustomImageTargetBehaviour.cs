/*
 * Extends ImageTargetBehaviour, also running in the editor, adding two integer fields.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CustomImageTargetBehaviour : ImageTargetBehaviour {

    private const int scale = 1;
int currentScale = 0;
	
}
