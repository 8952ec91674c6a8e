using UnityEngine;

/// <summary>
/// Debug hook slot of KGameManager; it draws nothing in this build.
/// </summary>
public class KDebugDetectTarget : MonoBehaviour
{
}
