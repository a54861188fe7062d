/*
 * Drives the race HUD. Show(Level) stores the level's vehicle and race. From then on, Update
 * refreshes the boost bar, checkpoint timer and coin count every frame. The countdown and
 * checkpoint texts change only through their own calls. Init and Hide also reach the input panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScreenController : BaseMonoBehaviour
{

    [Header ("LevelScreenController")]
    public InputPanelsController inputPanelsController;

    [SerializeField]
    private Text countdownText;

    [Header ("HUD")]
    [SerializeField]
    private Image energyValueImage;

    [SerializeField]
    private Image boostValueImage;

    [SerializeField]
    private Text timeValueText;

    [SerializeField]
    private Animator timeValueAnimation;

    [SerializeField]
    private Text checkpointsReachedText;

    [SerializeField]
    private Text totalCheckpointsText;

    [SerializeField]
    private Text coinsValueText;

    [SerializeField]
    private Text rivalsValueText;

    private Vehicle vehicle;

    private Race race;

    void Update ()
    {
        // The refresh starts only once Show(Level) has set the vehicle. RefreshHUD also reads race
        // without checking it, so it relies on both being set together.
        if (vehicle != null)
        {
            RefreshHUD (vehicle);
        }
    }

    public override void Init ()
    {
        base.Init ();

        inputPanelsController.Init ();
    }

    public void Show (Level level)
    {
        // Show(Level) can be called on a panel that is already visible, to switch to another
        // level's vehicle and race without showing it again.
        if (!gameObject.activeInHierarchy)
        {
            Show ();
        }

        vehicle = level.vehicle;

        race = level.race;
    }

    public override void Hide ()
    {
        base.Hide ();

        inputPanelsController.Hide ();
    }

    public void ShowCountdownText (int count)
    {
        countdownText.gameObject.SetActive (false);
        // A count of 3 shows "3", 0 shows "Go!", and any negative count clears the text.
        countdownText.text = count > 0 ? count.ToString () : count == 0 ? "Go!" : string.Empty;
        countdownText.gameObject.SetActive (true);
    }

    public void HideCountdownText ()
    {
        countdownText.text = string.Empty;
    }

    public void CheckpointsReachedVisualize (int checkpointsReached)
    {
        checkpointsReachedText.text = checkpointsReached.ToString ();
        // Each new checkpoint count also replays the time-added animation on the timer.
        timeValueAnimation.Play ("TimeAddedAnimation");
    }

    public void InitialCheckpointsReachedVisualize (int totalCheckpoints)
    {
        // Starts the reached count at 0 next to the level's total.
        checkpointsReachedText.text = 0.ToString ();
        totalCheckpointsText.text = totalCheckpoints.ToString ();
    }

    private void RefreshHUD (Vehicle vehicle)
    {
        // Fill is the boost fraction. For example, 25 of a maximum of 100 gives 0.25.
        boostValueImage.fillAmount = vehicle.boost.value / vehicle.boost.maxValue;
        // The "f2" format keeps two decimals, so 7.5 seconds shows as "7.50".
        timeValueText.text = race.checkpointTimer.ToString ("f2");
        coinsValueText.text = vehicle.coins.value.ToString ();
    }
}
