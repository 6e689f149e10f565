using UnityEngine;

/// <summary>
/// The play scene's script. That scene is not part of the promotion, so only the type is here.
/// </summary>
public class PlaySceneHandler : MonoBehaviour
{
}
