/*
 * Picks one coroutine from the sign of scene. Zero or more loads that build index after a
 * three-second wait. A negative value waits that many seconds, then hides this canvas, enables
 * nextCanvas and reloads options. Meanwhile the loading text's alpha pulses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

    private bool loadScene;
    [SerializeField]
    [Tooltip("negative for canvas change, otherwise scene number")]
    int scene;

    [SerializeField] protected Canvas nextCanvas;

    [SerializeField]
    private Text loadingText;
    
    void Start () {
		if (scene >= 0){
            StartCoroutine(LoadNewScene());
        }else {
            // Negation turns the value into the wait, so -2 waits two seconds.
            StartCoroutine(ChangeCanvas(scene * -1));
        }
    }
	
	void Update () {
        // PingPong rises from 0 to 1 and back again every two seconds.
        loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1.0f));
    }

    IEnumerator LoadNewScene() {
        yield return new WaitForSeconds(3);

        AsyncOperation async = SceneManager.LoadSceneAsync(scene);

        while (!async.isDone) {
            yield return null;
        }
    }

    IEnumerator ChangeCanvas(int time) {
        yield return new WaitForSeconds(time);
        gameObject.GetComponent<Canvas>().enabled = false;
        nextCanvas.enabled = true;
        OptionStorage.optionStorage.loadOptions();
    }


}
