/*
 * Supplies the curve UI_FoundTreasure evaluates for its panel slide.
 */
using UnityEngine;

public class UI_FoundTreasureData : MonoBehaviour {
	public AnimationCurve curve;
}
