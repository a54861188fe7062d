using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end-of-race screen the level states use: adds the race's time, checkpoints and prize, and
/// blocks its buttons after the first click until it shows again.
/// </summary>
public class RaceWinScreenController : GameOverScreenController
{
    [Header("RaceWinScreenController")]
    [SerializeField] Text totalTimeText;
    [SerializeField] Text totalCheckpointsText;
    [SerializeField] Text totalPrizeText;

    public override void Show()
    {
        base.Show();

        replayButton.interactable = true;
        returnButton.interactable = true;
    }

    public void SetTotalTimeText(float totalTime)
    {
        totalTimeText.text = totalTime.ToString("f2");
    }

    public void SetTotalCheckpointsText(int totalCheckpoints)
    {
        totalCheckpointsText.text = totalCheckpoints.ToString();
    }

    public void SetTotalPrizeText(int totalPrize)
    {
        totalPrizeText.text = totalPrize.ToString();
    }

    public void DisableButtons()
    {
        replayButton.interactable = false;
        returnButton.interactable = false;
    }
}
