/*
 * Tracks the player's health and the progress of the current mission, and shows the game-over,
 * mission dialog and mission-complete panels when they are reached. Awake stores the most recently
 * woken manager in the static instance field, so other scripts can reach it through
 * GameManager.instance. A mission begins with ActiveMissionDailog, which resets the count of
 * downed targets; each later updateSubObjective call adds one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Transform player;
    public bool gameOver;
    public float playerHealth = 100;
    public Slider playerHealthSlider;
    public GameObject gameOverPanel;

    public GameObject missionDialog;
    public Text missionDialogText;
    public GameObject missionCompletePanel;
    // The number of targets of each mission, mission 1 first.
    public int[] missionTargets;
    public int currentMission;
    public int targetsDown;

    void Awake()
    {
        instance = this;
    }

    public void ReducePlayerHealth(float damage)
    {
        if (gameOver)
            return;

        playerHealth = playerHealth - damage;
        playerHealthSlider.value = playerHealth;
        if (playerHealth <= 0)
        {
            gameOver = true;
            gameOverPanel.SetActive(true);
        }
    }

    public void ActiveMissionDailog(int missionNumb, string missionText)
    {
        currentMission = missionNumb;
        targetsDown = 0;
        missionDialogText.text = missionText;
        missionDialog.SetActive(true);
    }

    /// <summary>
    /// With missionTargets {3} and mission 1 running, the third call after ActiveMissionDailog
    /// shows the panel. Later calls go past 3, so they show nothing again.
    /// </summary>
    public void updateSubObjective()
    {
        targetsDown++;
        // Targets downed while no mission runs complete nothing.
        if (currentMission > 0 && targetsDown == missionTargets[currentMission - 1])
        {
            missionCompletePanel.SetActive(true);
        }
    }
}
