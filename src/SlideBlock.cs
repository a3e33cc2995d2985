/*
 * A Block subtype with no added members, so it behaves exactly as Block does.
 */
using UnityEngine;

public class SlideBlock : Block {
	
}
