/*
 * Moves a top-down camera from touch, keyboard and mouse-wheel input each frame, and skips all of
 * it while the pointer is over UI. A one-finger drag pans, a two-finger gesture changes the target
 * height nowHeightCam and turns the camera, and W/A/S/D or the arrow keys pan at a speed scaled by
 * scaleNow. Panning is cancelled in any direction where a 5-unit ray hits maskBlockForCamera.
 * Last, the height eases toward nowHeightCam, or toward a height above the ground when
 * useAvtoControlHeight is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Camera-Control/Strategy Cam Control")]
public class CameraControler : MonoBehaviour
{
	#region Callback
	#endregion
	#region Singlton
	private static CameraControler thisComponent;
	/// <summary>
	/// Finds the instance in the scene on the first read and caches it; the setter lets another
	/// instance replace it.
	/// </summary>
	public static CameraControler i
	{
		get
		{
			
			if(thisComponent == null)
			{
				thisComponent = FindObjectOfType<CameraControler>();
			}
			
			return thisComponent;
		}
		set
		{
			thisComponent = value;
		}
	}
	#endregion

	public LayerMask maskBlockForCamera;
	private float targetHeightCam
	{
		get
		{
			// Casts straight down from 500 units above the camera, with no layer mask, to find the
			// ground; on a miss the hit point is zero, so heights are then measured from y = 0.
			RaycastHit  cachedHit = new RaycastHit();

			Physics.Raycast (new Ray () { 
				direction = Vector3.down , 
				origin = this.transform.position + new Vector3(0, 500, 0) 
			}, out cachedHit);

			// The result is ground plus minHeightCam only while the camera sits below that level;
			// in every other case it is ground plus nowHeightCam.
			if (this.transform.position.y < cachedHit.point.y + minHeightCam) {
				return cachedHit.point.y + minHeightCam;
			} else if(this.transform.position.y > cachedHit.point.y + nowHeightCam) {
				return cachedHit.point.y + nowHeightCam;
			} else {
				return cachedHit.point.y + nowHeightCam;
			}
		}
	}
	public bool useAvtoControlHeight;
	public float moveSpeed = 0.2f;
	public float rotationSpeed = 20f;
	public float scaleSpeed = 0.3f;
	public float smoothingSpeed = 10f;

	public float minHeightCam = -5f;
	public float maxHeightCam = 18f;
	public float nowHeightCam = 5f;
	public float minDistanceToBlockCam = 5f;

	private float scaleNow
	{
		get
		{
			float rScale = 0.3f;

			// Adds 0.3 to the DigMetods coefficient of nowHeightCam within the min to max range;
			// keyboard panning distance is multiplied by this.
			return rScale + DigMetods.CalculateCoefficient(nowHeightCam, minHeightCam, maxHeightCam);
		}
	}

	public float maxDeltaPosition = 1f;
	private float previewDistanceBeetwenToches;
	private float deltaScale;
	private Vector2 vectorToSecondTochPoint;
	private Vector2 previewVectorToSecondTochPoint;
	public float deltaAngle;

	public void SetAsActive( bool isActive )
	{
		this.enabled = isActive;
	}

	private void Update()
	{
		// Returning here also skips the height smoothing, so the camera holds its height while the
		// pointer is over UI.
		if( EventSystem.current.IsPointerOverGameObject() )
		{
			return;
		}

		Ray cachedRayForward = new Ray (transform.position, transform.TransformDirection (Vector3.forward));
		Ray cachedRayBack = new Ray (transform.position, transform.TransformDirection (Vector3.back));
		Ray cachedRayRight = new Ray (transform.position, transform.TransformDirection (Vector3.right));
		Ray cachedRayLeft = new Ray (transform.position, transform.TransformDirection (Vector3.left));

		// Panning needs the first touch to be moving and a touch count other than two, so a pinch
		// never pans.
		if( Input.touches.Length > 0 && ( Input.touches[0].phase == TouchPhase.Moved ) && Input.touches.Length != 2 )
		{
			Vector2 deltaTochPosition = Input.touches[0].deltaPosition;

			// Clamps each axis: a delta of (30, -4) with maxDeltaPosition 1 becomes (1, -1), so a
			// fast swipe cannot jump the camera.
			deltaTochPosition = new Vector2( Mathf.Clamp( deltaTochPosition.x, -maxDeltaPosition, maxDeltaPosition ), Mathf.Clamp( deltaTochPosition.y, -maxDeltaPosition, maxDeltaPosition ) );

			// The translate below negates the delta, so an upward swipe moves the camera back and
			// a rightward swipe moves it left; each check therefore casts its ray in the direction
			// of travel.
			if( deltaTochPosition.y > 0 )
			{
				if (Physics.Raycast (cachedRayBack, 5f, maskBlockForCamera)) {
					deltaTochPosition.y = 0;
				}
			} 
			else if( deltaTochPosition.y < 0 )
			{
				if (Physics.Raycast (cachedRayForward, 5f, maskBlockForCamera)) {
					deltaTochPosition.y = 0;
				}
			}

			if( deltaTochPosition.x > 0 )
			{
				if (Physics.Raycast (cachedRayLeft, 5f, maskBlockForCamera)) {
					deltaTochPosition.x = 0;
				}
			} 
			else if( deltaTochPosition.x < 0 )
			{
				if (Physics.Raycast (cachedRayRight, 5f, maskBlockForCamera)) {
					deltaTochPosition.x = 0;
				}
			}
				
			this.transform.Translate( -deltaTochPosition.x * Time.deltaTime * moveSpeed, 0, -deltaTochPosition.y * Time.deltaTime * moveSpeed );
		}

		if( Input.touches.Length == 2 )
		{
			ScaleSign();
			CalculateDeltaAngleSign();

			// Spreading the fingers (positive deltaScale) lowers nowHeightCam, which zooms in; turning
			// them turns the camera about the vertical.
			nowHeightCam += -( deltaScale * Time.deltaTime ) * scaleSpeed;
			// Multiplying on the left applies the turn about the world up axis, not about the
			// camera's tilted local axis.
			transform.rotation = Quaternion.Euler( 0, ( deltaAngle * Time.deltaTime ) * rotationSpeed, 0 ) * transform.rotation;
		}

		float scaleCoef = 10f;


		/// WSAD
		if( Input.GetKey("w") )
		{
			if (!Physics.Raycast (cachedRayForward, 5f, maskBlockForCamera))  {
				this.transform.Translate( 0, 0, scaleCoef * Time.deltaTime * scaleNow);
			}
		} 

		if( Input.GetKey("s") ) 
		{
			if (!Physics.Raycast (cachedRayBack, 5f, maskBlockForCamera))  {
				this.transform.Translate( 0, 0, -scaleCoef * Time.deltaTime * scaleNow);
			}
		} 

		if( Input.GetKey("a") ) 
		{
			if (!Physics.Raycast (cachedRayLeft, 5f, maskBlockForCamera)) {
				this.transform.Translate( -scaleCoef * Time.deltaTime * scaleNow, 0, 0);
			}
		} 

		if( Input.GetKey("d") ) 
		{
			if (!Physics.Raycast (cachedRayRight, 5f, maskBlockForCamera)) {
				this.transform.Translate( scaleCoef * Time.deltaTime* scaleNow, 0, 0);
			}
		} 

		if( Input.GetKey("up") )
		{
			if (!Physics.Raycast (cachedRayForward, 5f, maskBlockForCamera))  {
				this.transform.Translate( 0, 0, scaleCoef * Time.deltaTime * scaleNow);
			}
		} 

		if( Input.GetKey("down") ) 
		{
			if (!Physics.Raycast (cachedRayBack, 5f, maskBlockForCamera))  {
				this.transform.Translate( 0, 0, -scaleCoef * Time.deltaTime * scaleNow);
			}
		} 

		if( Input.GetKey("left") ) 
		{
			if (!Physics.Raycast (cachedRayLeft, 5f, maskBlockForCamera)) {
				this.transform.Translate( -scaleCoef * Time.deltaTime * scaleNow, 0, 0);
			}
		} 

		if( Input.GetKey("right") ) 
		{
			if (!Physics.Raycast (cachedRayRight, 5f, maskBlockForCamera)) {
				this.transform.Translate( scaleCoef * Time.deltaTime * scaleNow, 0, 0);
			}
		} 

		// Scrolling forward gives a positive axis and lowers the target height; one scroll step is
		// three times scaleSpeed.
		nowHeightCam += -Input.GetAxis("Mouse ScrollWheel") * scaleSpeed*3f;

		nowHeightCam = Mathf.Clamp(nowHeightCam, minHeightCam, maxHeightCam);

		Vector3 cameraMove = Vector3.zero;

		if( useAvtoControlHeight == true )
		{
			cameraMove = new Vector3( 0, ( targetHeightCam - transform.position.y ) / 10, 0 );
		}
		else
		{
			cameraMove = new Vector3( 0, ( nowHeightCam - transform.position.y ) / 10, 0 );
		}

		// Each frame closes a tenth of the height gap, times deltaTime and smoothingSpeed: a gap
		// of 10 with deltaTime 0.02 and smoothingSpeed 10 moves the camera 0.2 units.
		transform.position = transform.position + cameraMove * Time.deltaTime * smoothingSpeed;
	}

	private void ScaleSign()
	{
		if (Input.touches.Length == 2) {
			if (Input.touches [1].phase == TouchPhase.Began) {
				// Resetting the spacing when the second finger lands makes deltaScale zero on that
				// frame instead of a jump from a stale value.
				previewDistanceBeetwenToches = Vector2.Distance (Input.touches [0].position, Input.touches [1].position);
			}
			float nowDis = Vector2.Distance (Input.touches [0].position, Input.touches [1].position);
			deltaScale = nowDis - previewDistanceBeetwenToches;
			previewDistanceBeetwenToches = nowDis;
		}
	}

	private void CalculateDeltaAngleSign()
	{
		if( Input.touches.Length == 2 )
		{
			vectorToSecondTochPoint = Input.touches[1].position - Input.touches[0].position;
			vectorToSecondTochPoint.Normalize();

			if( Input.touches[1].phase == TouchPhase.Began )
			{
				previewVectorToSecondTochPoint = vectorToSecondTochPoint;
			}

			// Stores the DigMetods angle difference between last frame's direction and this one;
			// on the second finger's first frame both are equal.
			deltaAngle = DigMetods.AngleDifferenceVectors( previewVectorToSecondTochPoint, vectorToSecondTochPoint );

			previewVectorToSecondTochPoint = vectorToSecondTochPoint;

		}
	}
}
