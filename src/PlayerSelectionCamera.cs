/*
 * An empty behaviour; Host.Build puts it on the main camera.
 */
using UnityEngine;

public class PlayerSelectionCamera : MonoBehaviour
{
}
