/*
 * Keeps a visual wheel placed and spun to match its WheelCollider each frame. While sideways slip
 * exceeds 2, it also spawns a slip prefab at the contact point.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour
{
    private float RotationValue;
    public WheelCollider CorrespondingCollider;
    public GameObject SlipPrefab;
    void Update()
    {
        // Update the wheel gameobjects
        // to match the wheel colliders.
        RaycastHit hit;
        Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
        // Casts down the full suspension travel plus radius. On a hit the wheel centre sits one
        // radius above the ground; otherwise it sits at full extension.
        if (Physics.Raycast(ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, (CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)))
        {
            transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
        }
        else
        {
            transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
        }
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
        // rpm times 6 gives degrees per second, since one turn per minute is 360 degrees over 60
        // seconds.
        RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;
         
        WheelHit wheelHit;
        CorrespondingCollider.GetGroundHit(out wheelHit);

        if (Mathf.Abs(wheelHit.sidewaysSlip) > 2.0f)
        {
            if (SlipPrefab)
                Instantiate(SlipPrefab, wheelHit.point, Quaternion.identity);
        
        }
    }
}
