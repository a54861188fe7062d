/*
 * Enter immediately hands over to the level start state, passing the same rules, player data,
 * level and catalog.
 */
using UnityEngine;

namespace LevelStates
{
    public class ResetState : BaseState
    {
        #region PUBLIC_METHODS

        public override void Enter()
        {
            base.Enter();

            levelController.ToLevelStartState(rulesData, playerData, level, levelController.catalog);
        }

        #endregion PUBLIC_METHODS
    }
}
