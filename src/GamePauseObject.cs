/*
 * Keeps a static count of enabled instances and calls UIServer.main.SetPause with true only when
 * that count is zero.
 */
using UnityEngine;

public class GamePauseObject : MonoBehaviour
{
	private static int activeObjectsCount = 0;

	void OnEnable()
	{
		activeObjectsCount++;
		PauseUpdate ();
	}
	
	void OnDisable()
	{
		activeObjectsCount--;
		PauseUpdate ();
	}

	void PauseUpdate(){
		if (UIServer.main != null) {
			UIServer.main.SetPause (activeObjectsCount == 0);
		}
	}

}
