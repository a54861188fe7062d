/*
 * Owns the garage stage, the house stage and three lists of track stages grouped by race type.
 * Init prepares every track stage. ShowGarageStage and ShowHouseStage each hide everything first,
 * then show their stage. ShowHouseStage also stores the track index and race type that
 * CurrentTrackController uses to pick one track.
 */
using System.Collections.Generic;

using UnityEngine;

public class StagesController : BaseMonoBehaviour
{
    #region PUBLIC_METHODS

    /// <summary>
    /// The garage and house stages aren't initialised here.
    /// </summary>
    public override void Init()
    {
        easyTrackControllers.ForEach(
            stageController => {
                stageController.Init();
            }
        );

        mediumTrackControllers.ForEach(
            stageController => {
                stageController.Init();
            }
        );

        difficultTrackControllers.ForEach(
            stageController => {
                stageController.Init();
            }
        );
    }

    public void ShowGarageStage()
    {
        Hide();

        garageStageController.Show();
    }

    public void ShowHouseStage(int raceTrackIndex, RaceType raceType)
    {
        Hide();

        // Both values must be stored before CurrentTrackController is read two lines below.
        this.currentTrackIndex = raceTrackIndex;
        this.raceType = raceType;

        houseStageController.Show();
        // An index past the chosen list's end throws from the List indexer. A race type with no
        // case makes the getter return null.
        CurrentTrackController.Show();
    }

    public override void Hide()
    {
        garageStageController.Hide();
        houseStageController.Hide();

        easyTrackControllers.ForEach(
            stageController => {
                stageController.Hide();
            }
        );

        mediumTrackControllers.ForEach(
            stageController => {
                stageController.Hide();
            }
        );

        difficultTrackControllers.ForEach(
            stageController => {
                stageController.Hide();
            }
        );
    }

    #endregion PUBLIC_METHODS

    #region GETTERS_SETTERS

    // Getters
    public StageController CurrentTrackController
    {
        get
        {
            // For example, Medium with index 2 returns mediumTrackControllers[2].
            switch (this.raceType)
            {
                case RaceType.Easy:
                    return easyTrackControllers[currentTrackIndex];

                case RaceType.Medium:
                    return mediumTrackControllers[currentTrackIndex];

                case RaceType.Difficult:
                    return difficultTrackControllers[currentTrackIndex];

                default:
                    Debug.Log($"That RaceType is not defined in track controller ({this.raceType})");
                    break;
            }

            return null;
        }
    }

    #endregion GETTERS_SETTERS

    // Definitions
    public StageController garageStageController;
    /// <summary>
    /// Only Show and Hide are called on the house stage, so the base type is enough.
    /// </summary>
    public BaseMonoBehaviour houseStageController;

    [SerializeField] private List<StageController> easyTrackControllers;
    [SerializeField] private List<StageController> mediumTrackControllers;
    [SerializeField] private List<StageController> difficultTrackControllers;

    /// <summary>
    /// Before any ShowHouseStage call, these hold their defaults: index 0 and the enum's zero
    /// value.
    /// </summary>
    private int currentTrackIndex;
    private RaceType raceType;
}
