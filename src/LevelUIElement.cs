/*
 * Configures one level-select tile from a Level. The button is interactable only for unlocked
 * levels, the first starsObtained star images are shown, the lock image covers locked tiles, and a
 * click calls the supplied delegate with the tile's index. Missing outlets are reported to the
 * log. A missing button is looked up on this GameObject or added to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIElement : MonoBehaviour
{
    #region OUTLETS
    public Button levelButton;
    public RectTransform starsHolder;
    public Image firstStar;
    public Image secondStar; 
    public Image thirdStar;
    public Text levelNumberText;

    public Image lockedLevelImage;
    #endregion

    //private variables
    private List<Image> starsImagesList = new List<Image>();

    //PUBLIC SETUP METHODS

    public void SetUpLevelUIElement(Level currentLevel, int levelIndex, System.Action<int> levelSelectDelegate, Transform parent) 
    { 
        // If no button is assigned, a Button already on this GameObject is reused or a new one is
        // added, so the later steps have a button to wire.
        if (levelButton == null) 
        {
            if (this.gameObject.GetComponent<Button>() == null)
            {
                levelButton = this.gameObject.AddComponent<Button>();
            }
            else 
            {
                levelButton = this.gameObject.GetComponent<Button>();
            }
            Debug.LogError("Please make sure that you set the level button of the level ui element. For the moment i will force adding a level button to this gameobject.");
        }

        // Stars are appended in order, so a missing image moves the later stars down one slot in
        // the count used below.
        if (firstStar != null)
            starsImagesList.Add(firstStar);
        else
            Debug.LogError("First star image isn't set. Please take care!");

        if (secondStar != null)
            starsImagesList.Add(secondStar);
        else
            Debug.LogError("Second star image isn't set. Please take care!");

        if (thirdStar != null)
            starsImagesList.Add(thirdStar);
        else 
            Debug.LogError("Third star image isn't set. Please take care!");

        //if level is unlocked we can interact with it
        levelButton.interactable = currentLevel.unlocked; 

        // The number shown is the raw levelIndex, so it appears in whatever base the caller uses.
        if (levelNumberText != null)
            levelNumberText.text = levelIndex.ToString();
        else 
            Debug.LogWarning("You didn't set the level number text. It won't show the level's number.");

        //deactivate all stars
        for (int i = 0; i < starsImagesList.Count; i++)
        {
            if (starsImagesList[i] != null)
                starsImagesList[i].gameObject.SetActive(false);
            else
                Debug.LogError("You didn't set you level ui element's stars.");
        }

        //activate stars obtained
        for (int i = 0; i < currentLevel.starsObtained && i < starsImagesList.Count; i++)
        {
            // Example: starsObtained 2 with three images shows the first two; a value above the
            // list count is capped by the loop's second bound.
            if (starsImagesList[i] != null)
                starsImagesList[i].gameObject.SetActive(true);
            else
                Debug.LogError("You didn't set you level ui element's stars.");
        }

        if (lockedLevelImage != null)
        {
            lockedLevelImage.transform.SetAsLastSibling(); //we want the locked image to appear over the button
            lockedLevelImage.gameObject.SetActive(!currentLevel.unlocked);
        }
        else
        {
            Debug.LogError("You didn't set the locked level image !");
        }
        // The stars and the number show only for unlocked levels, so a locked tile shows just the
        // lock image.
        starsHolder.gameObject.SetActive(currentLevel.unlocked);
        if (levelNumberText != null)
            levelNumberText.gameObject.SetActive(currentLevel.unlocked);
        else
            Debug.LogWarning("You didn't set the level number text. It won't show the level's number.");

        SetButtonListener(levelButton, levelIndex, levelSelectDelegate);

        //set parent
        if (parent != null)
            transform.SetParent(parent, false);
        else
            Debug.LogError("You haven't set a parent for your level ui elements!\nPlease make sure that you set it in the MenuSceneUIController");
    }

    private void SetButtonListener(Button myButton, int levelIndex, System.Action<int> levelSelectDelegate) 
    { 
        // Removing the existing listeners first keeps a reused button from firing several
        // delegates per click.
        myButton.onClick.RemoveAllListeners(); 
        myButton.onClick.AddListener(() => 
        { 
            // levelIndex is a parameter captured by the lambda, so each tile reports its own
            // index.
            levelSelectDelegate(levelIndex); 
        }); 
    }
}
