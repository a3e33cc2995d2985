/*
 * A Branch subtype with no added members, so it behaves exactly as Branch does.
 */
using UnityEngine;

public class SlideBranch : Branch {
}
