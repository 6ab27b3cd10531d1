/*
 * Keeps the camera inside the area outlined by a set of block transforms. On start the middle
 * transform is placed at the average of the block positions. In the editor every block is turned
 * to face that middle point, so each block's forward points inward. During play, for each block
 * whose forward is more than maxAngle away from the direction to the camera, the camera slides
 * horizontally toward the middle point. The gizmo draws the outline through the blocks in array
 * order.
 */
using UnityEngine;



[ExecuteInEditMode]
public class AttractionToGameZone : MonoBehaviour
{
    //блоки взять направения их обьединить в угол и в середину как вектора направленя. Если угл больше максимального, то сдвигает на соответсвующее растояние. Все обьекты имеют одну  плоскость, 
    #region Поля
    public Transform[] blocksVector;

    public float maxAngle = 90;
    public float speedMove = 1;
    public Transform midleTransform;
    #endregion Поля

    #region Статические методы
    #endregion Статические методы

    #region Методы

    #region Публичные

    #endregion Публичные

    #region Внутренние

    #endregion Внутренние

    #region Unity
    void Start()
    {
        // The inspector value is replaced here. In play, each exceeding block moves the camera by
        // 15 × deltaTime per frame, e.g. 0.3 units at a frame time of 0.02 s.
        speedMove = 15;
        _camTransform = CameraControler.i.transform;
        if (_camTransform == null)
        {
            enabled = false;
            return;
        }
      
        Vector3 temp = Vector3.zero;
        for (int i = 0; i < blocksVector.Length; i++)
        {
            temp += blocksVector[i].position;
        }

        // Example: blocks at (0,0,0), (4,0,0) and (2,0,6) put the middle at (2,0,2).
        midleTransform.position = temp/blocksVector.Length;
    }
    void Update()
    {
        if (!Application.isPlaying)
        {
            for (int i = 0; i < blocksVector.Length; i++)
            {
                blocksVector[i].LookAt(midleTransform);
            }

            return;
        }

        for (int i = 0; i < blocksVector.Length; i++)
        {      
            var vectotTar = _camTransform.position - blocksVector[i].position;
            var forward = blocksVector[i].forward;

            // The checks are not exclusive, so if two blocks exceed the angle in one frame the
            // camera is moved twice. Only x and z change; the camera keeps its height.
            if (Vector3.Angle(vectotTar, forward)> maxAngle)
            {
                _camTransform.position = Vector3.MoveTowards(_camTransform.position, new Vector3(midleTransform.position.x, _camTransform.position.y, midleTransform.position.z), Time.deltaTime*speedMove);
            }
        }

        var vect =  _camTransform.position - blocksVector[0].position;
        var fw = blocksVector[0].forward;
        // Holds only the first block's angle, recomputed every frame, for viewing in the
        // Inspector.
        ang = Vector3.Angle(vect, fw);
    }
    #endregion

    #region Private

    private Transform _camTransform;

    #endregion

    #endregion Методы

    #region EiexCustom
    public float ang;
    #endregion

    #region DEBUG
    private void OnDrawGizmos()
    {

        Gizmos.color = Color.blue;
        for (int i = 0; i < blocksVector.Length-1; i++)
        {
            Gizmos.DrawLine(blocksVector[i].position, blocksVector[i+1].position);
        } 
        Gizmos.DrawLine(blocksVector[0].position, blocksVector[blocksVector.Length-1].position);
    }
    #endregion
}
