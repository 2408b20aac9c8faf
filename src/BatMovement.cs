/*
 * Steers one object along random waypoints. Start scales it randomly and places it relative to the
 * object named "ImageTarget" when _linkToImageTarget is set, or otherwise inside a sphere around
 * its parent. Update flies it forward, turns it toward the current waypoint, and calls Wander for
 * the next waypoint once it arrives. Wander mixes ordinary legs around the parent with occasional
 * dives lowered by _diveValue, and sets the flight speed and the "batModel" animation speeds for
 * each leg.
 */
using UnityEngine;

public class BatMovement : MonoBehaviour {

	public float _minSpeed = 50.0f;
	public float _maxSpeed = 65.0f;
	public float _minScale = 0.0075f;
	public float _maxScale = 0.01f;
	public Vector3 _initialSpawnPoint;
	public Vector2 _initialSpawnPointMinMaxY;
	public Vector3 _migrationPoint;
	public Vector2 _yPosMinMax;
	/// <summary>
	/// Radius of the sphere around the parent, used both for the fallback spawn and for ordinary
	/// waypoints.
	/// </summary>
	public float _spawnSphere = 350;
	/// <summary>
	/// Arrival distance: once inside it, Update picks the next waypoint.
	/// </summary>
	public float maxMagnitude = 1.5f;
	public Vector2 waypointMinMaxRangeX;
	public Vector2 waypointMinMaxRangeY;
	public Vector2 waypointMinMaxRangeZ;
	public Vector2 _speedRange;
	public bool _dive = true;
	public float _diveValue = 100;
	/// <summary>
	/// A dive starts only when Random.value exceeds this threshold, so 0.9 gives roughly a
	/// one-in-ten chance at each waypoint.
	/// </summary>
	public float _diveFrequency = 0.9f;
	public float _damping =2.0f;

    public bool _linkToImageTarget;

	private Transform lookAt;
	private Vector3 wayPoint;
	private float speed = 10f;
	private float _Yposition;
	private bool _dived = false;
	
	// Use this for initialization
	void Start () {

        // The base height is read before the first waypoint, which is measured from it; the
        // waypoint is picked before the spawn position is set, so a first dive starts from the
        // prefab's position.
        _Yposition = this.transform.position.y;
        Wander ();

	    Transform _imageTarget = null;

		if(_linkToImageTarget){
			_imageTarget = GameObject.Find("ImageTarget").GetComponent<Transform> ();
        }
        else
        {
            Debug.LogWarning("Image target link is set to: "+_linkToImageTarget +"; Please set this value to true in the BatMovement.cs and be sure to assign the image target to the BatSpawnManager");
        }

		float _bat_scale = Random.Range (_minScale, _maxScale);
		this.transform.localScale = new Vector3 (_bat_scale,_bat_scale,_bat_scale);

        Vector3 _bat_position;

        if (_imageTarget)
        {
            Debug.Log("Image Target detected, spawning bats relative to it");
            // Spawns at _initialSpawnPoint from the image target, with a random height.
            _bat_position = _imageTarget.position + _initialSpawnPoint;
            
            // The height is the drawn value itself, not offset by the target's height or by the
            // base height.
            _bat_position.y = Random.Range(_initialSpawnPointMinMaxY.x, _initialSpawnPointMinMaxY.y);
            transform.position = _bat_position;
        }
        else
        {
            Debug.LogWarning("No Image Target assigned to BatMovement script!");
            _bat_position = Random.insideUnitSphere * _spawnSphere + transform.parent.transform.position;
            _bat_position.y = Random.Range(_yPosMinMax.x,_yPosMinMax.y)+_Yposition+transform.parent.transform.position.y;
            transform.position = _bat_position;
        }

	}
	
	// Update is called once per frame
	void Update () {
        transform.position += transform.TransformDirection(Vector3.forward) * speed * Time.deltaTime;

				if((transform.position-wayPoint).magnitude < maxMagnitude){
						Wander ();
					}

				var rotation = Quaternion.LookRotation (wayPoint - transform.position);
				// Slerp by deltaTime * _damping turns only part of the way each frame; at 60 fps
				// with damping 2 that is about 3% of the remaining angle, so the path curves
				// gradually.
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * _damping);

	
	}

	public void Wander () {
		speed = Random.Range(_minSpeed,_maxSpeed);
		// Once _dived is set, the next call always takes the ordinary branch, which clears it, so
		// dives never come back to back.
		if(_dive && !_dived && Random.value > _diveFrequency){
			foreach(AnimationState state in transform.FindChild("batModel").animation){
				state.speed = Random.Range(_speedRange.x,_speedRange.y);
				wayPoint = transform.position;
				wayPoint.x += Random.Range(waypointMinMaxRangeX.x, waypointMinMaxRangeX.y);
				wayPoint.z += Random.Range(waypointMinMaxRangeZ.x, waypointMinMaxRangeZ.y);
				wayPoint.y =  Random.Range(waypointMinMaxRangeY.x, waypointMinMaxRangeY.y)+_Yposition;
				wayPoint.y -= _diveValue;
				_dived = true;
			}
			// Dives fly at 1.25 times the top speed, which is 81.25 with the default 65.
			speed = _maxSpeed*1.25f;

		}else{
			foreach(AnimationState state in transform.FindChild("batModel").animation){
				if(_dived){
					// Flapping slows to 30-60% of flight speed on the leg after a dive and runs at
					// 70-90% otherwise.
					state.speed = speed * Random.Range(0.3f, 0.6f);
				}else{
					state.speed = speed * Random.Range(0.7f, 0.9f);
				}
			}

				wayPoint = Random.insideUnitSphere * _spawnSphere + transform.parent.transform.position;
				wayPoint.y =  Random.Range(waypointMinMaxRangeY.x, waypointMinMaxRangeY.y)+_Yposition+transform.parent.transform.position.y;
				_dived = false;
		}
		 
			
	}
}
