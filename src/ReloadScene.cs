/*
 * Reloads the active scene by name, which rebuilds all of its objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadScene : MonoBehaviour {
    public void Reload() {
        SceneManager.LoadScene (SceneManager.GetActiveScene().name);
    }
}
