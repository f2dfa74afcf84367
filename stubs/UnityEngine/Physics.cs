// Stands in for the Unity engine: a ground plane at y = 0 to cast rays at, wheel colliders whose
// rpm and sideways slip the host sets, and the plain types the scripts hold.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (direction.y >= 0 || origin.y < 0) return false;
            hitInfo.point = origin + direction * (origin.y / -direction.y);
            return Vector3.Distance(origin, hitInfo.point) <= maxDistance;
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
        public float sidewaysSlip;
    }

    public class WheelCollider : Component
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f, steerAngle, rpm, sidewaysSlip;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            if (!Physics.Raycast(transform.TransformPoint(center), -transform.up, out RaycastHit ground, suspensionDistance + radius))
                return false;
            hit.point = ground.point;
            hit.sidewaysSlip = sidewaysSlip;
            return true;
        }
    }

    public class AudioClip : Object { }

    public class ConfigurableJoint : Component { }

    public class GUISkin : Object { }
}
