// Stand-in for the particle pack's demo script CFX_Demo_Translate. CFX_AutoStopLoopedEffect only looks
// it up and disables it, so it has no members of its own.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
}
