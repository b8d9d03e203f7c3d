/*
 * Adds nothing to GEAnim, so it behaves exactly like its base.
 */
using UnityEngine;

public class GEAnimExt : GEAnim
{
}
