/*
 * Circles the camera rig around the target. Enter seeds the orbit angle from the rig's current yaw
 * and narrows the field of view. Each LatePlay adds 20 degrees per second to the angle and eases a
 * smoothed copy toward it. The rig is then placed distance away at that yaw, with pitch and height
 * taken from orbitPose.
 */
using UnityEngine;

namespace CameraStates
{
    public class OrbitState : BaseState
    {
        #region CONSTANTS

        private const float FOV = 30;

        #endregion CONSTANTS

        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            Vector3 angles = transform.eulerAngles;
            this.x = angles.y;

            cam.fieldOfView = FOV;
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void LatePlay()
        {
            x += xSpeed * 0.02f + 20.0f * Time.deltaTime; //add 20 degree per second
            // smoothX isn't reset on Enter, so it eases from whatever value it last held.
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5);

            Quaternion rotation = Quaternion.Euler(orbitPose.rotation.x, smoothX, 0);

            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            // The height comes from orbitPose as a world Y and doesn't follow the target's height.
            transform.position = new Vector3(position.x, orbitPose.position.y, position.z);
        }

        #endregion PUBLIC_METHODS

        #region PUBLIC_PROPERTIES

        public float distance = 12.0f;
        public Pose orbitPose = new Pose(new Vector3(0, 1.5f, 0), new Vector3(10, 0, 0));

        #endregion PUBLIC_PROPERTIES

        #region PRIVATE_PROPERTIES

        private float xSpeed;
        private float x;
        private float smoothX;

        #endregion PRIVATE_PROPERTIES
    }
}
