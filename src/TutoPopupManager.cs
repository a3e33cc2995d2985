/*
 * Steps through a list of tutorial images, showing one at a time and setting the previous, next
 * and end buttons to match the position. It keeps a single instance, reachable through Instance,
 * which TutoButtonPopupManager calls. In loading mode it strips its panel components and shows one
 * random image, with no navigation buttons touched.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutoPopupManager : MonoBehaviour
{
	[HideInInspector]
	public bool isLoadingMode = false;

	public List<GameObject> itemToRemoveInLoadingMode;


	private static TutoPopupManager instance = null;
	public static TutoPopupManager Instance
	{
		get
		{
			return instance;
		}
	}

	public Text textDescription;

	public List<Image> tutoImgs;
	[HideInInspector]
	public int currentTutoIdx = -1;

	public GameObject nextButton;
	public GameObject previousButton;
	public GameObject endButton;

	/// <summary>
	/// A second instance destroys itself and its object before it can replace the first.
	/// isLoadingMode is read here, so it must already be true when Awake runs.
	/// </summary>
	private void Awake()
	{
		//enforce singleton pattern - there can only one
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;

		if (isLoadingMode)
		{
			Destroy(GetComponent<Image>());
			Destroy(GetComponent<CPanelNix>());
			Destroy(GetComponent<GEAnim>());

			for (int i = 0; i < itemToRemoveInLoadingMode.Count; i++)
			{
				DestroyImmediate(itemToRemoveInLoadingMode[i]);
			}

			// Random.Range with int arguments excludes the upper bound, so any valid image index
			// can come out; with no images it gives 0 and nothing is shown.
			currentTutoIdx = Random.Range(0, tutoImgs.Count);
			displayRightTuto();
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	public void OnEnable()
	{
		if (!isLoadingMode)
		{
			// Each enabling starts over: the index goes to -1 and NextTuto raises it to 0.
			currentTutoIdx = -1;
			NextTuto();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void NextTuto()
	{
		AudioAssistant.Shot("nextPage");
		
		// The index is not capped here; at the last image displayRightTuto hides the next button.
		currentTutoIdx++;
		displayRightTuto();
	}
	
	public void PreviousTuto()
	{
		AudioAssistant.Shot("nextPage");
		
		// The index stops at 0.
		if (currentTutoIdx > 0)
		{
			currentTutoIdx--;
		}
		displayRightTuto();
	}

    public void EndTuto()
    {
        AudioAssistant.Shot("nextPage");

        Common.goBackToPreviousPageIfAvailable();
    }

    public void displayRightTuto()
	{
		// An index past the list leaves the images as they are. Only images whose state differs
		// from the wanted one are toggled.
		if (currentTutoIdx < tutoImgs.Count)
		{
			for (int i = 0; i < tutoImgs.Count; i++)
			{
				if (tutoImgs[i].gameObject.activeSelf && i != currentTutoIdx)
				{
					tutoImgs[i].gameObject.SetActive(false);
				}else if (!tutoImgs[i].gameObject.activeSelf && i == currentTutoIdx)
				{
					tutoImgs[i].gameObject.SetActive(true);
				}
			}
		}
		else
		{

		}

		if (!isLoadingMode)
		{
			// With four images, index 0 shows next only, index 3 shows previous and end, and 1 or
			// 2 show previous and next. A single image takes the first branch, so no end button
			// appears.
			if (currentTutoIdx <= 0)
			{
				if (previousButton.activeSelf) previousButton.SetActive(false);
				if (!nextButton.activeSelf) nextButton.SetActive(true);
                if (endButton.activeSelf) endButton.SetActive(false);
            }else if (currentTutoIdx >= tutoImgs.Count - 1)
			{
				if (!previousButton.activeSelf) previousButton.SetActive(true);
				if (nextButton.activeSelf) nextButton.SetActive(false);
                if (!endButton.activeSelf) endButton.SetActive(true);
            }
			else
			{
				if (!previousButton.activeSelf) previousButton.SetActive(true);
				if (!nextButton.activeSelf) nextButton.SetActive(true);
                if (endButton.activeSelf) endButton.SetActive(false);
            }
		}
	}
}
