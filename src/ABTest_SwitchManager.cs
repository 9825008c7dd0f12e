/*
 * Declares a plain class with no members.
 */
using UnityEngine;
using DeltaDNA;

public class ABTest_SwitchManager
{
}
