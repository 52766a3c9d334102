/*
 * Handles main menu actions: loading a scene by build index, quitting the application and toggling
 * the help panel between shown and hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{
    public GameObject helpPanel;
    public void LoadLevel(int index) 
    {
        SceneManager.LoadScene(index);
    }

    public void QuitGame() 
    {
        Application.Quit();
    }    

    public void Help() {
        if (helpPanel.activeSelf){
            helpPanel.SetActive(false);   
        }
        else if (helpPanel.activeSelf == false){
            helpPanel.SetActive(true);   
        }
    }
}
