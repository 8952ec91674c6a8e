/*
 * Free-fly camera. W/S, A/D and Q/Z move it along its local forward, right and up axes, scaled by
 * frame time, and Left Shift multiplies the speed. Holding the right mouse button turns it, and
 * holding the middle button slides it in local x/z.
 */
using UnityEngine;

public class KFreeCamera : MonoBehaviour
{
    public float m_camSpeed = 5.0f;
    public float m_accRatio = 2.0f;
    public float m_sensitivityX = 5;
    public float m_sensitivityY = 5;

    public bool m_useMovement = true;

    /// <summary>
    /// Pitch is accumulated here rather than read back from localEulerAngles, which returns angles
    /// wrapped into 0–360.
    /// </summary>
    private float mRotY = 0.0f;

    public KNavCptAir m_navCpt;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float camSpeed = m_camSpeed;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // With the defaults, 5 × 2 gives 10 units per second while Shift is held.
            camSpeed *= m_accRatio;
        }

        if (Input.GetKey(KeyCode.W))
        {
            transform.position += transform.forward * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position -= transform.forward * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.A))
        {
            transform.position -= transform.right * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += transform.right * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.Q))
        {
            transform.position += transform.up * camSpeed * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.Z))
        {
            transform.position -= transform.up * camSpeed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.Mouse1))
        {
            float rotY = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * m_sensitivityX;
            mRotY += Input.GetAxis("Mouse Y") * m_sensitivityY;
            // The pitch is negated so that moving the mouse up tilts the view up. Roll is forced
            // to 0 each time.
            transform.localEulerAngles = new Vector3(-mRotY, rotY, 0);
        }

        if (Input.GetKey(KeyCode.Mouse2))
        {
            Vector3 camPos = transform.localPosition;
            // The pan is scaled by a fixed 10 per axis unit and, unlike key movement, not by
            // Time.deltaTime.
            camPos.x += Input.GetAxis("Mouse X") * 10.0f;
            camPos.z += Input.GetAxis("Mouse Y") * 10.0f;
            transform.localPosition = camPos;
        }
    }
}
