/*
 * Turns the object toward Camera.main on Start, every frame, or from the context menu, depending
 * on its flags.
 */
using UnityEngine;

/// <summary>
/// обьект (повернут) лицом к камере
/// </summary>
public class RotateFaceToCam : MonoBehaviour 
{
	[SerializeField]
	private bool realtime;
	[SerializeField]
    private bool rotateOnStart;
	[SerializeField]
	private bool invertDirection = true;


	private void Start()
	{
		if(rotateOnStart)
			Rotate();
	}

	private void Update()
	{
		if(realtime)
			Rotate();
	}

	[ContextMenu("Rotate")]
	private void Rotate()
	{
		// When inverted, the object copies the camera's rotation; otherwise its forward axis
		// points at the camera.
		transform.rotation = invertDirection ? Camera.main.transform.rotation : Quaternion.LookRotation(Camera.main.transform.position - transform.position);
	}
}
