/*
 * Keeps the best single-round catch and the running bird total, loading both from PlayerPrefs at
 * start and writing them back after each round and on reset. The H key wipes progress, including
 * upgrades, and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Stats : MonoBehaviour {
    public int currentBirds = 0;
    public int highscore = 0;
    public Text highscoreText;
    public Text caughtText;

    public GameObject birdText;

    // Use this for initialization
    void Start () {
        // The current field values serve as defaults when no key has been saved.
        highscore = PlayerPrefs.GetInt("highscore", highscore);
        currentBirds = PlayerPrefs.GetInt("currBirds", currentBirds);
        updateCurrentBirdText();
    }
    
    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.H)) {
            resetGame();
        }
        if (Input.GetKeyDown(KeyCode.Z)) {
            // Adds 100 without saving or refreshing the text; the extra birds are saved with the
            // next addCurrentScore.
            currentBirds += 100;
        }
	}

    public void addCurrentScore(int score) {
        // highscore is the best single round, while currentBirds accumulates. Example: highscore
        // 12 and a round of 15 give highscore 15 and add 15 to the total.
        if (score > highscore) {
            highscore = score;
        }
        currentBirds += score;

        PlayerPrefs.SetInt("highscore", highscore);
        PlayerPrefs.SetInt("currBirds", currentBirds);
        highscoreText.text = highscore.ToString();
        caughtText.text = score.ToString();
        updateCurrentBirdText();
    }

    public void resetGame() {
        currentBirds = 0;
        highscore = 0;

        PlayerPrefs.SetInt("highscore", highscore);
        PlayerPrefs.SetInt("currBirds", currentBirds);
        
        // UpgradeSimple must be on this GameObject; each upgrade is cleared and saved.
        UpgradeSimple upgradeSimple = GetComponent<UpgradeSimple>();

        for (int i = 0; i < upgradeSimple.upgrades.Length; i++) {
            upgradeSimple.upgrades[i].isActive = false;
            upgradeSimple.upgrades[i].isBought = false;
            upgradeSimple.upgrades[i].Save();
        }
        // LoadScene takes effect on the next frame, so the writes below still run.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("Directional Input 1", 0);
        PlayerPrefs.SetInt("Directional Input 2", 0);
        PlayerPrefs.SetInt("Prevent Tipping", 0);
    }

    public void resetCurrentBirds() {
        currentBirds = 0;
        PlayerPrefs.SetInt("currBirds", currentBirds);
    }

    public void updateCurrentBirdText() {
        // Every Text under birdText shows the same total.
        Text[] texts = birdText.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++) {
            texts[i].text = "Birdos caught: " + currentBirds;
        }
    }
}
