using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene (build index 0): shows the loading screen, then opens
/// StaticVariables._SceneToLoad.
/// </summary>
public class LoadingHandler : MonoBehaviour
{
    public float mf_loadDelay = 1f;

    void Start()
    {
        StartCoroutine(LoadNextScene(mf_loadDelay));
    }

    IEnumerator LoadNextScene(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        SceneManager.LoadScene(StaticVariables._SceneToLoad);
    }
}
