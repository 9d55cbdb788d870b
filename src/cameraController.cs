/*
 * Eases a camera toward the pose stored for generalController's current state, each frame covering
 * lerpVal of the remaining gap. Near the screen edges the mouse adds a small rotation offset that
 * eases in at offsetLerpVal, except in the notebook state. Start stores the scene's starting
 * camera pose as the pose for state 0, and forceEndCurrentSmoothing jumps straight to the target.
 */
using UnityEngine;

public class cameraController : MonoBehaviour
{
    public float offsetLerpVal = 0.02f;
    public float lerpVal = 0.3f;
    public int graceAreaIndex = 200;
    public Vector3 offset = Vector3.zero;
    public float boundMaxDistance = 0.1f;
    public generalController general;
    public GameObject cameraObj;

    private void Start()
    {
        // Index 0 is the DESK state.
        general.stateDatas[0].cameraPosition = cameraObj.transform.position;
        general.stateDatas[0].cameraRotation = cameraObj.transform.localRotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 mousePos = Input.mousePosition;

        Vector2 screenReso = new Vector2(Screen.width, Screen.height);

        Vector3 lookVector = Vector3.zero;

        if (general.currentState != generalController.STATES.NOTEBOOK)
        {
            // Within graceAreaIndex pixels of the left edge, yaw ramps from -boundMaxDistance at
            // the edge to 0 at the inner border; with 200 px and the mouse at x 50, Lerp(-0.1, 0,
            // 0.25) gives -0.075 degrees. The right edge mirrors this with a positive value.
            if (mousePos.x < graceAreaIndex)
            {
                lookVector.y = Mathf.Lerp(-boundMaxDistance, 0, mousePos.x / graceAreaIndex);
            }
            else if (mousePos.x > (screenReso.x - graceAreaIndex))
            {
                lookVector.y = Mathf.Lerp(boundMaxDistance, 0, (screenReso.x - mousePos.x) / graceAreaIndex);
            }

            // The top edge gives negative pitch and the bottom edge positive pitch, on the same
            // ramp; the values are degrees because they are added to Euler angles.
            if (mousePos.y > (screenReso.y - graceAreaIndex))
            {
                lookVector.x = Mathf.Lerp(-boundMaxDistance, 0, (screenReso.y - mousePos.y) / graceAreaIndex);
            }
            else if (mousePos.y < graceAreaIndex)
            {
                lookVector.x = Mathf.Lerp(boundMaxDistance, 0, mousePos.y / graceAreaIndex);
            }
        }

        // The offset is smoothed too, so it drifts back to zero when the mouse leaves the edges or
        // the notebook state is entered.
        offset = Vector3.Lerp(offset, lookVector, offsetLerpVal);

        Vector3 oldRot = cameraObj.transform.rotation.eulerAngles;

        Vector3 curlook = general.stateDatas[(int)general.currentState].cameraRotation + offset;

        // LerpAngle takes the shorter way round, so a turn from 350 to 10 degrees passes through
        // 0.
        float x = Mathf.LerpAngle(oldRot.x, curlook.x, lerpVal);
        float y = Mathf.LerpAngle(oldRot.y, curlook.y, lerpVal);
        float z = Mathf.LerpAngle(oldRot.z, curlook.z, lerpVal);

        cameraObj.transform.rotation = Quaternion.Euler(x, y, z);
        cameraObj.transform.position = Vector3.Lerp(cameraObj.transform.position, general.stateDatas[(int)general.currentState].cameraPosition, lerpVal);

    }

    /// <summary>
    /// A lerp factor of 1 lands on the target angles and position, for state changes that should
    /// not animate.
    /// </summary>
    public void forceEndCurrentSmoothing()
    {
        Vector3 oldRot = cameraObj.transform.rotation.eulerAngles;

        Vector3 curlook = general.stateDatas[(int)general.currentState].cameraRotation + offset;

        float x = Mathf.LerpAngle(oldRot.x, curlook.x, 1);
        float y = Mathf.LerpAngle(oldRot.y, curlook.y, 1);
        float z = Mathf.LerpAngle(oldRot.z, curlook.z, 1);

        cameraObj.transform.rotation = Quaternion.Euler(x, y, z);
        cameraObj.transform.position = general.stateDatas[(int)general.currentState].cameraPosition;
    }
}
