/*
 * Once a second, shows the time until the next life from LivesManager as mm:ss. When that time is
 * zero, it hides this Text and its parent's Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeLeftNextLife : MonoBehaviour {

  private DateTime lastUpdate = DateTime.MinValue;

  void Update() {
    // Starting from MinValue makes the very first frame refresh at once.
    if ( lastUpdate.AddSeconds(1) < DateTime.Now )   {
      lastUpdate = DateTime.Now;
      // The cast drops fractions, so 125.7 seconds shows as 02:05.
      TimeSpan span = new TimeSpan( 0, 0, (int)LivesManager.timeLeftBeforeNewLife() );
      if ( span.TotalSeconds == 0 ) {
        GetComponent<Text>().text = "Full";

        if(transform.parent.GetComponent<Image>())
          transform.parent.GetComponent<Image>().enabled = false;
        GetComponent<Text>().enabled = false;
      } else {


        if(transform.parent.GetComponent<Image>())
          transform.parent.GetComponent<Image>().enabled = true;
        GetComponent<Text>().enabled = true;
        GetComponent<Text>().text = string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
      }
    }
  }

}
