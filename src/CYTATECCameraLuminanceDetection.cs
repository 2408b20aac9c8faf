/*
 * Estimates scene brightness from the AR camera feed and uses it to drive this object's Light.
 * After Start registers this component as a tracker event handler, the first tracker update
 * switches the camera frame format to RGB888. From then on, Update averages the luma of the start
 * of the pixel buffer into newLuminance every few seconds. Each frame it also eases the light's
 * intensity and shadow strength toward that value scaled by the two maxima.
 */
using UnityEngine;

public class CYTATECCameraLuminanceDetection : MonoBehaviour, ITrackerEventHandler {
	
	//variables
	[SerializeField]	private float _maxLightIntensity;
	[SerializeField]	private float _maxShadowStrength;
	private bool registeredFormat = false;
	private float luminanceCheckInterval;
	private float nextCheckTime;
	
	private Image.PIXEL_FORMAT pixelFormat = Image.PIXEL_FORMAT.RGB888;
	private float newLuminance;
	
	//properties
	public float maxLightIntensity { get { return _maxLightIntensity; } set { _maxLightIntensity = value; } }	
	public float maxShadowStrength { get { return _maxShadowStrength; } set { _maxShadowStrength = value; } }
	
	void Start () {
		
		// Register this tracker event handler at the QCARBehaviour
        QCARBehaviour qcarBehaviour = (QCARBehaviour)FindObjectOfType(typeof(QCARBehaviour));
		if (qcarBehaviour)
		{
			qcarBehaviour.RegisterTrackerEventHandler(this,false);
		}
		
		// This interval in seconds is also the per-second Lerp rate below, so at 60 fps each frame
		// moves about 4/60, roughly 6.7%, of the way to the target.
		luminanceCheckInterval = 4.0f;
		nextCheckTime = Time.time + 0.5f;
		// Until the first sample is taken, the targets are 4 × 10 = 40 times the maxima.
		newLuminance = 4f;
		
	}
	
	void Update(){

		if( nextCheckTime <= Time.time){
			//get the color of the camera texture - this returns an RGB result
			Image colorcam = CameraDevice.Instance.GetCameraImage(pixelFormat);
			
			// With no image, nextCheckTime isn't advanced, so the read is retried on the next
			// frame.
			if(colorcam != null) {
				// loop through pixel array 
				int arrayMax = 1024 * 100;
				newLuminance = 0;
				for (int i = 0; i < arrayMax; i += 3)
				{
					newLuminance += colorcam.Pixels[i] * 0.299f + colorcam.Pixels[i + 1] * 0.587f + colorcam.Pixels[i + 2] * 0.114f;
				}
				// The sum is divided by the number of pixels read and by 255.
				newLuminance /= (arrayMax + 2) / 3;
				newLuminance /= 255.0f;
				
				Debug.Log("Total Luminance: "+newLuminance);
				
				nextCheckTime = Time.time + luminanceCheckInterval;
			}
		
			
		}
		
		gameObject.GetComponent<Light>().intensity = Mathf.Lerp(gameObject.GetComponent<Light>().intensity, newLuminance*10f*maxLightIntensity, luminanceCheckInterval * Time.deltaTime);
		gameObject.GetComponent<Light>().shadowStrength = Mathf.Lerp(gameObject.GetComponent<Light>().shadowStrength, newLuminance*10f*maxShadowStrength, luminanceCheckInterval * Time.deltaTime);
		
	}
	
	public void OnTrackablesUpdated()
    {
        if (!registeredFormat)
        {
            CameraDevice.Instance.SetFrameFormat(pixelFormat, true);
            registeredFormat = true;
        }
	}
	
	public void OnInitialized() {}
	
	
}
