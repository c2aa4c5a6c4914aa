using UnityEngine;

/// <summary>
/// Moves its object by velocity per second while enabled.
/// </summary>
public class TranslateObject : MonoBehaviour
{
    public Vector3 velocity;

    void Update()
    {
        transform.position += velocity * Time.deltaTime;
    }
}
