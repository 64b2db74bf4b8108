/*
 * Loads every build scene that is neither already loaded nor listed in _sceneIndexNOTToLoad, one
 * after another and additively, then raises OnAllScenesLoaded once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private List<int> _sceneIndexNOTToLoad;

    public System.Action OnAllScenesLoaded;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. Yielding each AsyncOperation waits for that
    /// load to finish before the next one begins.
    /// </summary>
    private IEnumerator Start()
    {
        for (var i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            Scene scene = SceneManager.GetSceneByBuildIndex(i);
            if (scene.isLoaded || _sceneIndexNOTToLoad.Contains(i))
                continue;
            yield return SceneManager.LoadSceneAsync(i, LoadSceneMode.Additive);
        }
        if (OnAllScenesLoaded != null)
            OnAllScenesLoaded();
    }
}
