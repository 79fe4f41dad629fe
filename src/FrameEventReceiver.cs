using System;
using UnityEngine;

/// <summary>
/// Sits beside a player's Animator so a clip's event ("OnImpact") can reach the player's code.
/// </summary>
public class FrameEventReceiver : MonoBehaviour
{
    public Action Impact;

    public void OnImpact()
    {
        if (Impact != null) Impact();
    }
}
