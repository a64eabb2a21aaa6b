/*
 * Moves a physics body toward the camera controller's RaycastPosition on each physics step, so the
 * body follows that point while colliding with geometry. FixedUpdate first resolves the main
 * camera, the controller singleton (registering itself as its CollisionProbe) and the Rigidbody,
 * and does nothing until camera and controller exist. Beyond MaxDistance the body jumps straight
 * to the target. Otherwise it either sweeps toward the target and interpolates its position, or
 * steers with velocity-change forces.
 */
using UnityEngine;

public class CameraCollisionProbe : MonoBehaviour
{
    public Camera Camera;

    public AcierCameraController CameraController;

    public Rigidbody Rigidbody;

    public float Damping = 0.2f;

    public float MaxDistance = 1f;

    public float ForceMultiplier = 1000f;

    public float ForceSlow = 50f;

    public bool UseVelocity = true;

    private void Start()
    {
    }

    public void Teleport(Vector3 _newPosition)
    {
        Rigidbody.MovePosition(_newPosition);
    }

    private void FixedUpdate()
    {
        if (Camera.main != null && Camera == null)
        {
            Camera = Camera.main;
        }
        if (Camera.main != null && CameraController == null)
        {
            CameraController = AcierCameraController.Instance;
            CameraController.CollisionProbe = this;
        }
        if (Rigidbody == null)
        {
            Rigidbody = base.GetComponent<Rigidbody>();
        }
        if (Camera == null || CameraController == null)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        Transform transform = base.transform;
        Vector3 position = transform.position;
        Vector3 toTarget = CameraController.RaycastPosition - position;
        Vector3 normalized = toTarget.normalized;
        float magnitude = toTarget.magnitude;
        if (magnitude > MaxDistance)
        {
            Teleport(CameraController.RaycastPosition);
            return;
        }
        if (!UseVelocity)
        {
            bool hit = Rigidbody.SweepTest(normalized, out var hitInfo, magnitude);
            // The blend factor is dt/(damping+dt), and the damping shrinks linearly to 0 as
            // distance nears MaxDistance, so distant targets are followed faster; e.g. dt 0.02 at
            // zero distance gives 0.02/0.22 ≈ 0.09.
            float t = deltaTime / (Mathf.Lerp(Damping, 0f, magnitude / MaxDistance) + deltaTime);
            Rigidbody.MovePosition(Vector3.Lerp(position, (!hit) ? (position + normalized * magnitude) : (position + normalized * hitInfo.distance), t));
            Rigidbody.velocity = Vector3.zero;
        }
        else
        {
            // Existing velocity is damped first, then a pull proportional to the squared distance
            // is added.
            Rigidbody.AddForce(-Rigidbody.velocity * ForceSlow * deltaTime, ForceMode.VelocityChange);
            Rigidbody.AddForce(normalized * magnitude * magnitude * ForceMultiplier * deltaTime, ForceMode.VelocityChange);
        }
        Rigidbody.angularVelocity = Vector3.zero;
    }
}
