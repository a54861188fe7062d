/*
 * Holds the camera at the controller's current pose. Enter saves the field of view and far clip
 * plane, then sets 40 and 200. Exit restores the saved values, so it relies on a prior Enter.
 */
using UnityEngine;

namespace CameraStates
{
    public class StaticState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            initialFOV = cam.fieldOfView;
            initialFCP = cam.farClipPlane;

            cam.fieldOfView = 40;
            cam.farClipPlane = 200;

            transform.position = currentPose.position;
            // Pose.rotation holds Euler angles, so it is converted here.
            transform.rotation = Quaternion.Euler(currentPose.rotation);
        }

        public override void Exit()
        {
            base.Exit();

            cam.fieldOfView = initialFOV;
            cam.farClipPlane = initialFCP;
        }

        #endregion PUBLIC_METHODS

        #region PRIVATE_PROPERTIES

        private float initialFOV;
        private float initialFCP;

        #endregion PRIVATE_PROPERTIES
    }
}
