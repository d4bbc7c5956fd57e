// Stands in for NGUI's UIButtonOffset: nothing calls it; a press offset has nothing to show here.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
}
