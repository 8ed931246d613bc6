using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The script of the loading prefab: loads the scene it is given.
/// </summary>
public class Loading : MonoBehaviour
{
	public void levelName (string sceneName)
	{
		SceneManager.LoadScene (sceneName);
	}
}
