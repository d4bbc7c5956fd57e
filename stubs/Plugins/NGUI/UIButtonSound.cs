// Stands in for NGUI's UIButtonSound: a click sound; the stand-in plays none.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
}
