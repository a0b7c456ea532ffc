using UnityEngine;

/// <summary>
/// Turns the camera while mouse button 0 drags, within degrees of the start angles (starX,
/// starY); BackDelay seconds after release it turns back at BackSpeed degrees a second.
/// </summary>
public class SimpleCamCtrl : MonoBehaviour {

    // Turn limits around X and around Y, from the start angles.
    public Vector2 degrees = new Vector2(20f, 45f);
    public float DragSpeed = 5f;
    public float BackSpeed = 60f;
    public float BackDelay = 1f;
    public float starX;
    public float starY;

    private float releasedTime;
    // The current angles, kept here: the engine reads them back from the transform in [0, 360).
    private Vector3 angles;

    void Start()
    {
        angles = new Vector3(starX, starY, 0f);
        transform.localEulerAngles = angles;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            releasedTime = 0f;
            angles.x = Mathf.Clamp(angles.x - Input.GetAxis("Mouse Y") * DragSpeed, starX - degrees.x, starX + degrees.x);
            angles.y = Mathf.Clamp(angles.y + Input.GetAxis("Mouse X") * DragSpeed, starY - degrees.y, starY + degrees.y);
        }
        else
        {
            releasedTime += Time.deltaTime;
            if (releasedTime >= BackDelay)
            {
                angles.x = Mathf.MoveTowards(angles.x, starX, BackSpeed * Time.deltaTime);
                angles.y = Mathf.MoveTowards(angles.y, starY, BackSpeed * Time.deltaTime);
            }
        }
        transform.localEulerAngles = angles;
    }
}
