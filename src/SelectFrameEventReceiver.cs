using System;
using UnityEngine;

/// <summary>
/// The select screen's animation clips name these methods in their events; each hands on to the
/// Action that SelectGame sets.
/// </summary>
public class SelectFrameEventReceiver : MonoBehaviour
{
    public Action Impact;
    public Action EndMotion;
    public Action EndInMotion;
    public Action EndOutMotion;

    public void OnImpact()
    {
        if (Impact != null) Impact();
    }

    public void OnEndMotion()
    {
        if (EndMotion != null) EndMotion();
    }

    public void OnEndInMotion()
    {
        if (EndInMotion != null) EndInMotion();
    }

    public void OnEndOutMotion()
    {
        if (EndOutMotion != null) EndOutMotion();
    }
}
