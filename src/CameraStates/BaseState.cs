/*
 * Gives camera states shared access to the camera rig's parts. Awake caches the Animator, the
 * CameraController and the Camera, and subclasses use these fields inside Enter, Play and
 * LatePlay. Enter and Exit only defer to State.
 */
using UnityEngine;

namespace CameraStates
{
    public class BaseState : State
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }

        #endregion PUBLIC_METHODS

        #region PRIVATE_METHODS

        private void Awake()
        {
            // GetComponentInChildren also searches this object itself, but GetComponent only looks
            // here, so the CameraController must sit on the same GameObject as the state.
            anim = GetComponentInChildren<Animator>();

            cameraController = GetComponent<CameraController>();

            cam = GetComponentInChildren<Camera>();
        }

        #endregion PRIVATE_METHODS

        #region GETTERS_SETTERS

        // Getters
        protected Transform target => cameraController.target;
        protected Pose currentPose => cameraController.currentPose;

        #endregion GETTERS_SETTERS

        #region PROTECTED_PROPERTIES

        protected CameraController cameraController;
        protected Camera cam;
        protected Animator anim;

        #endregion PROTECTED_PROPERTIES
    }
}
