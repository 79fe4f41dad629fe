using UnityEngine;

/// <summary>
/// The ball; its Rigidbody (on the same object) carries its velocity.
/// </summary>
public class Ball : MonoBehaviour
{
    Rigidbody rigidBody;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The position on the ground (y 0).
    /// </summary>
    public Vector3 GetHorizontalPosition()
    {
        return new Vector3(transform.position.x, 0f, transform.position.z);
    }

    /// <summary>
    /// Moves the ball over the ground to the given x and z; its height is kept.
    /// </summary>
    public void SetHorizontalPosition(Vector3 position)
    {
        transform.position = new Vector3(position.x, transform.position.y, position.z);
    }

    public Vector3 GetVelocity()
    {
        return rigidBody.velocity;
    }

    public float GetVelocityMagnitude()
    {
        return rigidBody.velocity.magnitude;
    }

    /// <summary>
    /// Where the ball will be on the ground after t seconds at its present horizontal velocity.
    /// </summary>
    public Vector3 GetNextPositionReceive(Vector3 from, float t)
    {
        Vector3 v = rigidBody.velocity;
        return GetHorizontalPosition() + new Vector3(v.x, 0f, v.z) * t;
    }
}
