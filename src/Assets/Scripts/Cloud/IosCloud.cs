/*
 * iOS cloud that keeps every CloudBase default, so it reports signed out and all its calls do
 * nothing.
 */
using UnityEngine;

public class IosCloud : CloudBase {
    public IosCloud()
    {

    }
}
