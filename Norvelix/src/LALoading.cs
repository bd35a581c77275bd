/*
 * Loads the Gameplay scene by name as soon as this component starts.
 */
using Norvelix;
using UnityEngine;

public class LALoading : MonoBehaviour
{

    void Start()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Gameplay");
    }
}
