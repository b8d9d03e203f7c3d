/*
 * A result screen that adds no members to MainParent, so all of its behaviour comes from the base
 * class.
 */
using UnityEngine;

public class GameResultScreen : MainParent {
}
