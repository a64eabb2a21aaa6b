using System;
using Database;
using UnityEngine;

/// <summary>
/// Orbit camera. Alt with left drag rotates, middle drag pans, and the scroll wheel zooms.
/// Whichever mode is active clears the other two flags.
/// </summary>
public class HumanoidViewerCamera : MonoBehaviour
{
    public GameObject target;

    Vector3 positionfocusVec = Vector3.zero;
    Vector3 focusVec = Vector3.zero;
    Vector3 adjustFocusVec = Vector3.zero;
    int x;

    bool isPanning;
    bool isRotating;
    bool isZooming;

    float zoomfactor;
    float cameradistance;

    Vector3 originPos = Vector3.zero;
    Vector3 nextPos = Vector3.zero;
    Vector3 moveVec3 = Vector3.zero;
    Vector3 cameradistanceVector = Vector3.zero;
    Vector2 moveVec2 = Vector2.zero;

    public GameObject objtest;

    public float rotationSpeed = 10.0f;
    public float panSpeed = 1.0f;
    public float zoomValue = 30.0f;


    /// <summary>
    /// Creates an empty pivot at the origin as the orbit target. It then moves the main camera so
    /// it ends 5 units short of the target. Example: with this object as the main camera at
    /// (0,0,1), distance is 1 - 5 = -4, so it backs off to z = 5.
    /// </summary>
    void Start()
    {
        Camera.main.transform.position = new Vector3(0.0f, 0.0f, 1.0f);
        objtest = new GameObject();
        objtest.transform.position = new Vector3(0, 0, 0);
        target = objtest;

        //camera look at the target
        transform.LookAt(target.transform.position);
        //focusVec also seen as camera axis // tell us where the camera is pointing to
        focusVec = target.transform.localPosition -  this.gameObject.transform.localPosition;

        //apply square root function to determine the distance of the 2 vector
        float distance = (Mathf.Sqrt(Mathf.Pow(focusVec.x,2) + Mathf.Pow(focusVec.y,2) + Mathf.Pow(focusVec.z,2))-5);
        //camera translate forward by the "distance"
        Camera.main.transform.Translate(0, 0, distance);

    }

    void Update()
    {
        // Falls back to orbiting this object if the target was destroyed.
        if (target == null)
        {
            target = this.gameObject;
        }

        if (Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftAlt))
        {
            isRotating = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            originPos = Vector3.zero;
            isRotating = false;
        }

        if (Input.GetMouseButton(2))
        {
            isPanning = true;
        }

        if (Input.GetMouseButtonUp(2))
        {
            originPos = Vector3.zero;
            isPanning = false;
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0) // zoom in
        {
            isZooming = true;
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0) // zoom out
        {
            isZooming = true;
        }

        if (isRotating)
        {
            isZooming = false;
            isPanning = false;
            // A zero originPos means the drag just began, so the first frame only records the
            // mouse and nothing jumps. Later frames rotate by the pixel delta × rotationSpeed ×
            // real delta time.
            if (originPos != Vector3.zero)
            {
                nextPos = Input.mousePosition;
                moveVec3 = nextPos - originPos;
                moveVec2.x = moveVec3.x;
                moveVec2.y = moveVec3.y;

                // Pitch turns about the camera's own right axis and yaw about the target's up
                // axis.
                transform.RotateAround(target.transform.position, transform.right, -moveVec2.y * rotationSpeed * RealTime.deltaTime);
                transform.RotateAround(target.transform.position, target.transform.up, moveVec2.x * rotationSpeed * RealTime.deltaTime);
            }
            originPos = Input.mousePosition;
        }
      
        //=========================================================
        //if panning (middle button)
        //=========================================================

        if (isPanning)
        {
            isRotating = false; // set to false if we were rotating
            isZooming = false; // set to false if we were zooming
            // The camera moves both sideways and up, but the pivot only sideways. The target is
            // then restored to the pivot.
            target = this.gameObject;
            if (originPos != Vector3.zero)
            {
                nextPos = Input.mousePosition;
                moveVec3 = nextPos - originPos;
                moveVec2.x = (moveVec3.x * panSpeed) * RealTime.deltaTime;
                moveVec2.y = (moveVec3.y * panSpeed) * RealTime.deltaTime;
                transform.LookAt(target.transform.position);

                transform.Translate(new Vector3(-moveVec2.x, 0, 0), Space.Self);
                transform.Translate(new Vector3(0, -moveVec2.y, 0), Space.Self);

                objtest.transform.Translate(new Vector3(-moveVec2.x, 0, 0), transform);
            }
            target = objtest;
            originPos = Input.mousePosition;//active in mouse middle button
        }

        //=========================================================
        //if zooming
        //=========================================================

        if (isZooming)
        {
            isPanning = false; // set to false if we were panning
            isRotating = false; // set to false if we were rotating

            //focusVec also seen as Camera axis // tell us where the camera is pointing to
            cameradistanceVector = Camera.main.transform.position - target.transform.position;
            //apply square root function to determine the distance of the 2 vector
            cameradistance = (float)Math.Sqrt((cameradistanceVector.x * cameradistanceVector.x) + (cameradistanceVector.y * cameradistanceVector.y) + (cameradistanceVector.z * cameradistanceVector.z));
            // The step scales with half the distance, so zoom slows near the target. Example:
            // scroll 1, zoomValue 30, dt 0.02, distance 10 gives 1 × 30 × 0.02 × 5 = 3 units
            // forward.
            zoomfactor = Input.mouseScrollDelta.y * zoomValue * RealTime.deltaTime * (cameradistance/2);

            //Camera transform forward by zoomFactor (+ve is zoom in , negative is zoom out)
            Camera.main.transform.Translate(0.0f, 0.0f, zoomfactor);
        }
    }
}
