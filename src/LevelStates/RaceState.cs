/*
 * Runs the driving phase of a level. Enter enables the vehicle controller and shows input. Each
 * frame, Play feeds input, ticks the timers and runs the boost systems. Static event handlers
 * route collectable hits and out-of-bounds hits to level state changes. Exit disables control and
 * the engine, hides input and stops coroutines.
 */
using DG.Tweening;
using UnityEngine;

namespace LevelStates
{
    public class RaceState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            vehicleController.EnableController();
            ShowInputPanel();
        }

        public override void Exit()
        {
            base.Exit();

            vehicleController.DisableController();
            vehicleController.DisableEngine();

            levelScreenController.inputPanelsController.Hide();

            // This stops only coroutines started by this component.
            StopAllCoroutines();
        }

        public override void Play()
        {
            // Input runs first, so the boost gate reads the boost state before this frame's
            // consumption.
            ApplyInputSystem();
            ApplyTimeConsumptionSystem();
            ApplyBoostSystems();
        }

        #endregion PUBLIC_METHODS

        #region EVENT_HANDLERS

        public void OnVehicleCollisionEvent(GameObject collectableItem)
        {
            // Only objects on the Collectable layer count as collectables; their tag must parse as a
            // TagType name, otherwise Enum.Parse throws.
            if (collectableItem.layer == (int) CollisionLayer.Collectable)
            {
                TagType tagType = (TagType)System.Enum.Parse(typeof(TagType), collectableItem.tag);

                switch (tagType)
                {
                    case TagType.Checkpoint:
                        {
                            // Race data is updated first, so the display shows the new total.
                            level.race.CheckPointReached(collectableItem, rulesData.checkpointReachedValue);
                            levelScreenController.CheckpointsReachedVisualize(level.race.GetTotalCheckpointsReached());
                        }
                        break;

                    case TagType.FinalCheckpoint:
                        {
                            level.race.FinalCheckpointReached();
                            levelController.ToRaceWinState();
                        }
                        break;

                    // Other parsed tags are ignored.
                    default:
                        break;
                }
            }
        }

        public void OnOutOfBoundsDetectorEvent()
        {
            levelController.ToPlayerFellState();
        }

        #endregion EVENT_HANDLERS

        #region PROTECTED_METHODS

        /// <summary>
        /// These events are static, so the subscriptions outlive this state unless RemoveListeners
        /// undoes them.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            // VehicleCollisionBehaviour events
            VehicleCollisionBehaviour.VehicleTriggerEnterEvent += OnVehicleCollisionEvent;

            // OutOfBoundsDetector events
            OutOfBoundsDetector.OutOfBoundsCollisionEvent += OnOutOfBoundsDetectorEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            // VehicleCollisionBehaviour events
            VehicleCollisionBehaviour.VehicleTriggerEnterEvent -= OnVehicleCollisionEvent;

            // OutOfBoundsDetector events
            OutOfBoundsDetector.OutOfBoundsCollisionEvent -= OnOutOfBoundsDetectorEvent;
        }

        #endregion PROTECTED_METHODS

        #region PRIVATE_METHODS

        private void ApplyTimeConsumptionSystem()
        {
            // The timer is floored at zero, which makes the exact zero test below reliable. Timer
            // 0.01 with a 0.016 frame becomes 0, not -0.006.
            level.race.checkpointTimer = level.race.checkpointTimer - Time.deltaTime < 0 ? 0 : level.race.checkpointTimer - Time.deltaTime;
            // Time used keeps growing every frame, with no upper bound.
            level.race.timeUsedTimer += Time.deltaTime;

            if (level.race.checkpointTimer == 0)
            {
                levelController.ToNoTimeState();
            }
        }

        private void ApplyBoostSystems()
        {
            // The two systems are checked independently, so both can apply in the same frame.
            if (BoostConsumptionSystem.CanApply(level.vehicle.boost))
            {
                BoostConsumptionSystem.Apply(level.vehicle);
            }
            if (BoostRegenerationSystem.CanApply(level.vehicle.boost))
            {
                BoostRegenerationSystem.Apply(level.vehicle);
            }
        }

        private void ApplyInputSystem()
        {
            vehicleController.SetInput(new InputData(
                Singleton<InputSystem>.Instance.gas,
                Singleton<InputSystem>.Instance.brake,
                Singleton<InputSystem>.Instance.steer,
                level.vehicle.boost.HasAny ? Singleton<InputSystem>.Instance.boost : 0,
                Singleton<InputSystem>.Instance.pitch,
                Singleton<InputSystem>.Instance.handbrake
            ));

            // Keyboard input, when in use, replaces the input set just above for this frame; its
            // boost is held back the same way when none is left.
            InputData keyboardInputData = Singleton<InputSystem>.Instance.keyboardInputData;
            if (keyboardInputData.IsInUse)
            {
                vehicleController.SetInput(new InputData(keyboardInputData.gas, keyboardInputData.brake, keyboardInputData.steer,
                    level.vehicle.boost.HasAny ? keyboardInputData.boost : 0, keyboardInputData.pitch, keyboardInputData.handbrake));
            }
        }

        #endregion PRIVATE_METHODS
    }
}
