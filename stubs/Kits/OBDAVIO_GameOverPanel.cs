// Stand-in for the gameplay asset kit's result panel (OBDAVIO_GameOverPanel): shows its panel when
// the player dies, with the title and coins Show gives.
using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GameOverPanel : MonoBehaviour
{
    static OBDAVIO_GameOverPanel instance;

    public static OBDAVIO_GameOverPanel Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<OBDAVIO_GameOverPanel>()); }
    }

    public GameObject panel;
    public Text titleText;
    public Text coinsText;

    void OnEnable()
    {
        OBDAVIO_GameplayHandler.OnPlayerDied += PlayerDied;
    }

    void OnDisable()
    {
        OBDAVIO_GameplayHandler.OnPlayerDied -= PlayerDied;
    }

    void PlayerDied()
    {
        panel.SetActive(true);
    }

    public void Show(string title, int coins)
    {
        titleText.text = title;
        coinsText.text = coins.ToString();
        panel.SetActive(true);
    }
}
