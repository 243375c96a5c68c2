/*
 * Plays a splash sequence. It starts the menu music and hides every logo at zero alpha, waits out
 * the screen fade if that is enabled, then fades each logo in and out in list order. Finally it
 * loads the menu scene through FadeScreenManager, or directly when that is absent.
 * SplashSceneUIElement holds each logo's image, sprite and fade timing. SpawnLogosUIImages builds
 * new Image objects under the scene's Canvas from the sprites and replaces the stored image
 * references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SplashSceneManager : MonoBehaviour {

	#region SINGLETON PATTERN
	public static SplashSceneManager singleton { get; private set; }
	#endregion

	public List<SplashSceneUIElement> splashSceneElementsList = new List<SplashSceneUIElement>();
	public float durationBetweenElements = 1.0f;

	private void Awake()
	{
		if (SplashSceneManager.singleton == null)
		{
			SplashSceneManager.singleton = this;
		}
		else 
		{
			//we safely destroy the object because it has a singleton and we don't need more of it.
			DestroyImmediate(this.gameObject);
		}
	}

	IEnumerator Start() 
	{
		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlayBackgroundMusic(SoundManager.singleton.menuBackgroundMusic);
		}
		else 
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}

		//hide all images and set alpha zero
		foreach(SplashSceneUIElement splashSceneUIElement in splashSceneElementsList)
		{ 
			splashSceneUIElement.elementImage.gameObject.SetActive(false); 
			// Only alpha changes; the RGB is kept so the fade-in brings back the original tint.
			splashSceneUIElement.elementImage.color = new Color(splashSceneUIElement.elementImage.color.r, splashSceneUIElement.elementImage.color.g, splashSceneUIElement.elementImage.color.b, 0.0f); 
		}

		if (FadeScreenManager.singleton != null)
		{
			// Waiting for the fade duration lets the screen fade run before the first logo
			// appears.
			if (FadeScreenManager.singleton.enableFade)
				yield return new WaitForSeconds(FadeScreenManager.singleton.fadeDuration);
		}
		else 
		{
			Debug.LogWarning("FadeScreenManager is null. Fade won't be available");
		}

		for (int i = 0; i < splashSceneElementsList.Count; i++)
		{
			// Copies i so that the completion callbacks, which run later, use this iteration's
			// index rather than the loop variable's final value.
			int index = i;
			splashSceneElementsList[i].elementImage.gameObject.SetActive(true);
			splashSceneElementsList[i].elementImage.DOFade(1.0f, splashSceneElementsList[i].fadeDuration).SetEase(splashSceneElementsList[i].fadeEase) 
			.OnComplete(delegate { splashSceneElementsList[index].elementImage.DOFade(0.0f, splashSceneElementsList[index].fadeDuration).SetEase(splashSceneElementsList[index].fadeEase) 
			.OnComplete( delegate { splashSceneElementsList[index].elementImage.gameObject.SetActive(false); }); });
			// Waits for the fade-in plus the fade-out, then the gap: fadeDuration 1 and a gap of 1
			// give 3 seconds per logo.
			yield return new WaitForSeconds(splashSceneElementsList[i].fadeDuration * 2 + durationBetweenElements);
		}

		if (FadeScreenManager.singleton != null)
		{
			FadeScreenManager.singleton.FadeIntoScene(GameSettings.MENU_SCENE);
		}
		else 
		{
			SceneManager.LoadScene(GameSettings.MENU_SCENE);
		}
	}

	public void SpawnLogosUIImages() 
	{
		//we get the canvas we have it.
		Canvas canvas = FindObjectOfType<Canvas>();
		Transform myCanvas = canvas != null ? canvas.transform : null;
		if (myCanvas == null)
		{
			Debug.LogError("We couldn't find the Canvas object in this scene. Please make sure that you have a canvas.");
			return;
		}

		foreach(SplashSceneUIElement splashSceneUIElement in splashSceneElementsList) 
		{
			// Unity's implicit bool conversion on Object treats a missing or destroyed sprite as
			// false.
			if (splashSceneUIElement.logoSprite) 
			{ 
				//delete element if we have
				if (splashSceneUIElement.elementImage != null) 
				{
					// The old image is destroyed at once, so the new one replaces it rather than
					// adding a second copy to the canvas.
					DestroyImmediate(splashSceneUIElement.elementImage.gameObject);
				}

				//instantiate new image and set properties
				Image newUIElement = new GameObject("Logo: " + splashSceneUIElement.logoSprite.name).AddComponent<Image>(); 

				//change image's sprite
				newUIElement.sprite = splashSceneUIElement.logoSprite;
				//set native size so we can use PSD Photoshop as our logos.
				newUIElement.SetNativeSize();

				//set parent.
				newUIElement.transform.SetParent(myCanvas, false);


				//change reference to new ui element.
				splashSceneUIElement.elementImage = newUIElement; 
			} 
			else
			{ 
				Debug.LogError("We have found a logo with a null sprite."); 
			}
		}

	}

}   // END class SplashSceneManager


/// <summary>
/// Serializable so that the list of logos can be edited in the Inspector on SplashSceneManager.
/// </summary>
[System.Serializable]
public class SplashSceneUIElement
{
	public Image elementImage;
	public Sprite logoSprite; 
	public float fadeDuration = 1.0f;

	public Ease fadeEase = Ease.Linear;
}
