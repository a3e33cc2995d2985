/*
 * A Wall subtype with no added members, so it behaves exactly as Wall does.
 */
using UnityEngine;

public class SlideWall : Wall
{
}
