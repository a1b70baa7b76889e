/*
 * Rotates the object from mouse input: either axis can drive it alone, or both together with pitch
 * clamped and yaw left free.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    public RotationAxes axes = RotationAxes.MouseXAndY;
    private float rotationY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    public enum RotationAxes
    {
        MouseXAndY,
        MouseX,
        MouseY
    }

    private void Start()
    {
        // Freezes physics rotation on an attached rigidbody so collisions don't turn the object
        // against the mouse.
        if (base.rigidbody)
        {
            base.rigidbody.freezeRotation = true;
        }
    }

    private void Update()
    {
        if (this.axes == RotationAxes.MouseXAndY)
        {
            float y = base.transform.localEulerAngles.y + (Input.GetAxis("Mouse X") * this.sensitivityX);
            // Pitch is accumulated in rotationY and clamped instead of being read back from the
            // transform: with the defaults, 55 plus an input of 1 times 15 gives 70, which clamps
            // to 60. It is negated because a positive x angle tilts the view down.
            this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
            this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
            base.transform.localEulerAngles = new Vector3(-this.rotationY, y, 0f);
        }
        else if (this.axes == RotationAxes.MouseX)
        {
            base.transform.Rotate(0f, Input.GetAxis("Mouse X") * this.sensitivityX, 0f);
        }
        else
        {
            this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
            this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
            base.transform.localEulerAngles = new Vector3(-this.rotationY, base.transform.localEulerAngles.y, 0f);
        }
    }
}
