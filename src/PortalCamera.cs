/*
 * Each frame places this camera at the same offset from portal as the player camera has from
 * otherPortal. It also turns the player camera's view direction about world up by the angle
 * between the two portals' rotations.
 */
using UnityEngine;


public class PortalCamera : MonoBehaviour
{

    public GameObject playerCamera;
    public GameObject portal;
    public GameObject otherPortal;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update()

    {

        Vector3 portalPos = portal.transform.position;
        Vector3 otherPortalPos = otherPortal.transform.position;
        Vector3 playerCameraPos = playerCamera.transform.position;

        Vector3 fromOtherPortalToPlayer = playerCameraPos - otherPortalPos;

        transform.position = portalPos + fromOtherPortalToPlayer;

        // Quaternion.Angle is unsigned, 0 to 180 degrees, so AngleAxis always turns the same way
        // about Vector3.up.
        float angle = Quaternion.Angle(portal.transform.rotation, otherPortal.transform.rotation);

        Quaternion portalTurn = Quaternion.AngleAxis(angle, Vector3.up);
        Vector3 newCameraDirection = portalTurn * playerCamera.transform.forward;

        Debug.DrawLine(transform.position, transform.position + playerCamera.transform.parent.forward * 10.0f);

        Debug.DrawLine(transform.position, transform.position + playerCamera.transform.forward * 10.0f);
        transform.rotation = Quaternion.LookRotation(newCameraDirection, Vector3.up);


    }
}
