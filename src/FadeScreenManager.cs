using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// Fades a cover image out when a scene opens, and in before the next scene loads. Kept across scenes.
/// </summary>
public class FadeScreenManager : MonoBehaviour
{
	[Header("FADE")]
	public bool enableFade = true;
	public float fadeDuration = 0.5f;
	public Image fadeImage;

	public static FadeScreenManager singleton { get; private set; }

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += SceneLoaded;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	private void SceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (enableFade)
		{
			fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1.0f);
			fadeImage.DOFade(0.0f, fadeDuration);
		}
	}

	public void FadeIntoScene(string sceneName)
	{
		if (enableFade)
		{
			fadeImage.DOFade(1.0f, fadeDuration).OnComplete(delegate { SceneManager.LoadScene(sceneName); });
		}
		else
		{
			SceneManager.LoadScene(sceneName);
		}
	}
}
