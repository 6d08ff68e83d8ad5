/*
 * iOS AdMob wrapper that keeps every AdMobBase default unchanged.
 */
using UnityEngine;

public class IosAdMob : AdMobBase {
}
