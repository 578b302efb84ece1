/*
 * Loads sceneName through the scene manager's loadSceneAsync coroutine, passing showLoadingScene.
 * It does so time seconds after each enable when type is Type.time, or only when LoadScene is
 * called for eventTrigger.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAfter : GlobalBase {

    public Type type;

    public float time;

    public string sceneName;

    public bool showLoadingScene;

    public enum Type {
        time = 0,
        eventTrigger = 1,
    }

    private void OnEnable() {
        // Stopping first keeps a re-enable from running two countdowns at once.
        StopAllCoroutines();
        if (type == Type.time) {
            StartCoroutine("WaitTime");
        }
    }

    private IEnumerator WaitTime() {
        yield return new WaitForSeconds(time);
        LoadScene();
    }

    public void LoadScene() {
        StartCoroutine(getScenesManager().loadSceneAsync(sceneName, showLoadingScene));
    }

	// Use this for initialization
	private void Start () { }

	// Update is called once per frame
	private void Update () { }
}
