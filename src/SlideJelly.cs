/*
 * A Jelly subtype with no added members, so it behaves exactly as Jelly does.
 */
using UnityEngine;

public class SlideJelly : Jelly {
}
