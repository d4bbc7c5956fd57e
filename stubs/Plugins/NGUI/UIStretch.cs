// Stands in for NGUI's UIStretch: nothing is stretched, there is no screen.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
}
