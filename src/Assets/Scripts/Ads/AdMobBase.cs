/*
 * Base for the platform AdMob wrappers. Its defaults report the banner as shown, return zero
 * height, show no video and do nothing for every other call.
 */
using UnityEngine;

public class AdMobBase : MonoBehaviour {

    public virtual void Init(){}
    public virtual bool IsShow() { return true; }
    public virtual float GetHeight(){ return 0.0f; }

    public virtual void Open() {}
    public virtual void OpenPopup() {}
    public virtual void Close() { }
    public virtual bool ShowVideo (){ return false; }
}
