/*
 * A Weed subtype with no added members, so it behaves exactly as Weed does.
 */
using UnityEngine;

public class SlideWeed : Weed {
}
