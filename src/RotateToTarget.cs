using UnityEngine;

//Развернуть объект в сторону цели 
//подойдет для миникарт и тд

[ExecuteInEditMode]
public class RotateToTarget : MonoBehaviour
{
    public  bool    isFreezX;
    public  bool    isFreezY;
    public  bool    isFreezZ;
    public  bool    isActiveInEditor;

    public Transform target;

	// Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update () 
    {
        // Without a target nothing is changed, not even the axis reset below.
        if (target == null) return;

        // In the editor the look-at runs only when isActiveInEditor is set.
        if (isActiveInEditor || Application.isPlaying) {
            this.transform.LookAt(target.position);
        }

        Vector3 newRotation = new Vector3();
        if (isFreezX)
            newRotation.x = 0;
        else
            newRotation.x = this.transform.localEulerAngles.x;

        if (isFreezY)
            newRotation.y = 0;
        else
            newRotation.y = this.transform.localEulerAngles.y;

        if (isFreezZ)
            newRotation.z = 0;
        else
            newRotation.z = this.transform.localEulerAngles.z;

        // Each frozen axis is set to 0; the others keep the look-at angle.
        this.transform.localEulerAngles = newRotation;
    }
}
