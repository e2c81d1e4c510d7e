/*
 * UI handlers that load a scene by build index or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public void changeScene(int sceneId)
    {
        SceneManager.LoadScene(sceneId);
    }

    public void exitGame()
    {
        Application.Quit();
    }
}
