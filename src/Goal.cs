/*
 * Gives a goal's world position, which players measure their distance against.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    public Vector3 GetPosition()
    {
        return transform.position;
    }
}
