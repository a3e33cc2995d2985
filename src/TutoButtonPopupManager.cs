/*
 * Forwards a tutorial button press to TutoPopupManager's single instance: back goes to the
 * previous image and forward to the next.
 */
using UnityEngine;

public class TutoButtonPopupManager : MonoBehaviour
{
	public enum enumButtonType
	{
		back=0,
		forward,
        end
	}
	
	public enumButtonType buttonType = enumButtonType.forward;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void DisplayOrNot()
	{
		switch (buttonType)
		{
			case enumButtonType.back:
				TutoPopupManager.Instance.PreviousTuto();
				break;

			case enumButtonType.forward:
				TutoPopupManager.Instance.NextTuto();
				break;

            // The end type changes nothing here.
            case enumButtonType.end:
                break;

            default:
				break;
		}
	}
	
}
