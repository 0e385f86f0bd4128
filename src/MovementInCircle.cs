/*
 * Moves the object around an ellipse centred on its start position, with a 50-unit radius on x and
 * 60 on z, and turns it to face the centre each frame. Disabling returns it to the centre.
 */
using UnityEngine;

public class MovementInCircle : MonoBehaviour
{
    private Vector3 _centre;
    private float _angle;

    public float RotateSpeed = 0.05f;
    float xRadius = 50f;
    float zRadius = 60f;

    void Start()
    {

        _centre = transform.position;

    }



    void Update()
    {

        // _angle is in radians, so at 0.05 per second one lap takes about 126 seconds.
        _angle += RotateSpeed * Time.deltaTime;

        var offset = new Vector3(Mathf.Sin(_angle) * xRadius, 0, Mathf.Cos(_angle) * zRadius);
        transform.position = _centre + offset;

        var directionToCentre = _centre - transform.position;
        //Ignoring height, rotate a more natural facing direction
        directionToCentre.y = 0;

        transform.rotation = Quaternion.LookRotation(directionToCentre);
    }

     private void OnDisable()
    {
        transform.position = _centre;

    }
}
