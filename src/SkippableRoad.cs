using UnityEngine;

/// <summary>
/// A road piece that a jump can skip: landing on PossibleShortcut after riding this counts as a
/// shortcut.
/// </summary>
public class SkippableRoad : MonoBehaviour
{
    public GameObject PossibleShortcut;
}
