/*
 * Spins the object each frame at speedRotate degrees per second about its local axes.
 */
using UnityEngine;

[AddComponentMenu("Others/AvtoRotate")]
public class AvtoRotate : MonoBehaviour 
{
	public Vector3 speedRotate = new Vector3(0, 100, 0);

	void Start () 
	{	
	}

	void Update () 
	{	
		transform.Rotate(speedRotate * Time.deltaTime);
	}
}
