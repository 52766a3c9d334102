/*
 * Starts an asynchronous scene load behind a loading screen, either from a menu call or when the
 * player touches this object. Before loading, it hides the menu buttons and switches the audio
 * manager to loading music.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public int levelNumber;
    public GameObject loadingScreen;
    public GameObject[] menuButtons;
    public GameObject audioManager;

    public void LoadScreen(int sceneIndex)
    {
        if (menuButtons != null)
        {
            for (int i = 0; i < menuButtons.Length; i++)
            {
                menuButtons[i].SetActive(false);
            }
        }

        audioManager.GetComponent<AudioManager>().LoadingScreenMusic();
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        loadingScreen.SetActive(true);

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            // Unity reports progress from 0 to 0.9 while loading, so dividing by 0.9 maps it to
            // 0..1, e.g. 0.45 gives 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            Debug.Log(operation.progress);
            yield return null;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            LoadScreen(levelNumber);
        }
    }
}
