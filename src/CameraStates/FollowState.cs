/*
 * Makes the camera rig chase a target. Enter picks the follow preset for the current camera mode
 * and can override it with the target's own data. Each frame, Play smooths a roll angle from
 * sideways speed and widens the field of view with speed. After that, LatePlay places the rig
 * behind the target and then pulls the child camera in along its back axis when geometry lies
 * between rig and camera. Exit puts the camera offset back to the distance measured on Enter.
 */
using UnityEngine;

namespace CameraStates
{
    public class FollowState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            // This must run before SetCameraTargetData, because that method copies the preset
            // chosen here. A camera mode with no case in the switch leaves the previous
            // currentCameraFollowData in place.
            SetCameraFollowData();

            // Play reads targetRB every frame, so the target needs a Rigidbody.
            targetRB = target.GetComponent<Rigidbody>();
            SetCameraTargetData(target.GetComponent<CameraTargetData>());

            // Snapping the rig onto the target means the first height lerp in FollowTarget starts
            // from the target's height.
            transform.position = target.position;
            // The camera's local offset length becomes the uncollided maximum. Wall-clip logic
            // never pushes the camera beyond it, and Exit restores it.
            initialDistance = (cam.transform.localPosition).magnitude;
            currentDistance = initialDistance;
        }

        public override void Exit()
        {
            base.Exit();

            // Puts back the offset the wall-clip logic may have shortened, so the next Enter reads
            // the same maximum distance.
            cam.transform.localPosition = -Vector3.forward * initialDistance;
        }

        public override void Play()
        {
            // Sideways speed in the target's local space, doubled, gives the target roll, clamped
            // to ±maximumTilt and eased at rate 5 per second. A sideways speed of 5 gives 10
            // degrees. FollowTarget clamps the roll to ±10 again.
            tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp((target.InverseTransformDirection(targetRB.velocity).x * 2), -maximumTilt, maximumTilt), Time.deltaTime * 5);

            // Speed times 3.6, divided by 200, picks a point between minimumFOV and maximumFOV.
            // Lerp clamps t to 0..1. At 27.8 units/s, t = 100/200 = 0.5, so the target is 50 with
            // the defaults. From 200 onward it stays at 60.
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, Mathf.Lerp(minimumFOV, maximumFOV, targetRB.velocity.magnitude * 3.6f / 200), Time.deltaTime * 5);
        }

        public override void LatePlay()
        {
            // The rig is positioned first so that the wall-clip casts start from this frame's
            // pose.
            FollowTarget();
            ProtectFromWallClip();
        }

        #endregion PUBLIC_METHODS

        #region PRIVATE_METHODS

        private void FollowTarget()
        {
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + currentCameraFollowData.height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // The damping is scaled by the frame time. With rotationDamping 3 at 0.02 s, the yaw
            // covers 6% of the remaining gap, so 90 degrees of difference moves 5.4 degrees.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, currentCameraFollowData.rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, currentCameraFollowData.heightDamping * Time.deltaTime);

            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Position is rebuilt from the target each frame: distance behind along the smoothed
            // yaw, then the height is replaced by the smoothed height.
            transform.position = target.position;
            transform.position -= currentRotation * (Vector3.forward * currentCameraFollowData.distance);
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
            // The rig aims at a point heightOffset above the target's pivot. Roll is then set from
            // tiltAngle, keeping LookAt's pitch and yaw.
            transform.LookAt(new Vector3(target.position.x, target.position.y + heightOffset, target.position.z));
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10, 10));
        }

        private void ProtectFromWallClip()
        {
            // When nothing is hit, the camera eases back toward the full distance.
            float targetDistance = initialDistance;

            // The cast starts slightly ahead of the rig and points backward, toward where the
            // camera sits.
            ray.origin = transform.position + (transform.forward * sphereCastRadius);
            ray.direction = -transform.forward;

            // A sphere cast misses colliders it already overlaps at its start. So when a solid
            // collider that isn't exempted by dontClipTag touches the start point, a thin raycast
            // from a point moved a further radius forward is used instead.
            Collider[] cols = Physics.OverlapSphere(ray.origin, sphereCastRadius);
            bool initialIntersect = false;
            bool hitSomething = false;

            for (int i = 0; i < cols.Length; i++)
            {
                if ((!cols[i].isTrigger) && !(cols[i].attachedRigidbody != null && cols[i].attachedRigidbody.CompareTag(dontClipTag)))
                {
                    initialIntersect = true;
                    break;
                }
            }

            if (initialIntersect)
            {
                ray.origin += transform.forward * sphereCastRadius;
                rayCastHits = Physics.RaycastAll(ray, initialDistance - sphereCastRadius);
            }
            else
            {
                rayCastHits = Physics.SphereCastAll(ray, sphereCastRadius, initialDistance + sphereCastRadius);
            }

            // Hits are sorted nearest first, so the first qualifying hit in the loop sets nearest,
            // and later hits fail the distance test.
            System.Array.Sort(rayCastHits, rayHitComparer);

            float nearest = Mathf.Infinity;

            for (int i = 0; i < rayCastHits.Length; i++)
            {
                if (rayCastHits[i].distance < nearest && !rayCastHits[i].collider.isTrigger)
                {
                    if (!(rayCastHits[i].collider.attachedRigidbody != null && rayCastHits[i].collider.attachedRigidbody.CompareTag(dontClipTag)))
                    {
                        nearest = rayCastHits[i].distance;
                        // The hit point is expressed in rig space, and its negated z is how far
                        // behind the rig the obstruction lies, which is along the camera's offset
                        // axis.
                        targetDistance = -transform.InverseTransformPoint(rayCastHits[i].point).z;
                        hitSomething = true;
                    }
                }
            }

            protecting = hitSomething;

            // Moving in (current greater than target) uses clipMoveTime, and easing back out uses
            // returnTime. moveVelocity carries SmoothDamp's velocity between frames.
            currentDistance = Mathf.SmoothDamp(currentDistance, targetDistance, ref moveVelocity, currentDistance > targetDistance ? clipMoveTime : returnTime);
            // The result is kept within closestDistance..initialDistance. A hit 0.2 behind the rig
            // still leaves the camera at 0.5 with the defaults.
            currentDistance = Mathf.Clamp(currentDistance, closestDistance, initialDistance);
            cam.transform.localPosition = -Vector3.forward * currentDistance;
        }

        private void SetCameraTargetData(CameraTargetData cameraTargetData)
        {
            // Per-vehicle distance and height apply only in Racing mode; they go into a copy, so the
            // shared preset currentCameraFollowData points to keeps its own.
            if (cameraTargetData != null && (Config.settingsData.cameraMode == CameraMode.Racing))
            {
                // The constructor order is heightDamping, rotationDamping, height, distance, so
                // only height and distance come from the target.
                currentCameraFollowData = new CameraFollowData(currentCameraFollowData.heightDamping, currentCameraFollowData.rotationDamping,
                    cameraTargetData.height, cameraTargetData.distance);
            }
        }

        private void SetCameraFollowData()
        {
            switch (Config.settingsData.cameraMode)
            {
                case CameraMode.Racing:
                    // Assigns a reference, not a copy; SetCameraTargetData copies it before any
                    // per-vehicle change.
                    currentCameraFollowData = thirdPersonCameraFollowData;
                    break;

                case CameraMode.RC:
                    currentCameraFollowData = rcCameraFollowData;
                    break;
            }
        }

        #endregion PRIVATE_METHODS

        #region GETTERS_SETTERS

        // Getters
        public bool protecting { get; private set; }

        #endregion GETTERS_SETTERS

        /// <summary>
        /// This is chosen on each Enter. In Racing mode with target data, it is a private copy.
        /// </summary>
        public CameraFollowData currentCameraFollowData;

        [Header("Evade")] 
        public float clipMoveTime;
        public float returnTime;

        [Header("Follow")]
        public CameraFollowData thirdPersonCameraFollowData = new CameraFollowData(5, 3, 2, 6.5f);
        public CameraFollowData rcCameraFollowData = new CameraFollowData(1, 1, 5, 10);
        public float heightOffset = 0.75f;
        public float minimumFOV = 40;
        public float maximumFOV = 60;
        public float maximumTilt = 15;
        public float sphereCastRadius = 0.1f;
        public float closestDistance = 0.5f;
        public string dontClipTag = "Player";

        /// <summary>
        /// This is the camera offset length read on Enter. It serves as the clamp ceiling and the
        /// Exit reset value.
        /// </summary>
        private float initialDistance;
        private float currentDistance;
        private float moveVelocity;
        private Ray ray;
        private RaycastHit[] rayCastHits;
        private RayHitComparer rayHitComparer = new RayHitComparer();
        private Rigidbody targetRB;
        private float tiltAngle;

        /// <summary>
        /// Array.Sort on RaycastHit[] with a non-generic IComparer boxes each hit. The comparer
        /// orders hits by ascending distance.
        /// </summary>
        private class RayHitComparer : System.Collections.IComparer
        {
            #region PUBLIC_METHODS

            public int Compare(object a, object b)
            {
                return ((RaycastHit)a).distance.CompareTo(((RaycastHit)b).distance);
            }

            #endregion PUBLIC_METHODS
        }
    }
}
