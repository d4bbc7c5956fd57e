using UnityEngine;
public class Gustures : MonoBehaviour {
	/// <summary>
	/// Holds the finger distance from the previous two-touch frame; it is 0 before the first one.
	/// </summary>
	float lastf0f1Dist;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(Input.touchCount == 2){
			Touch f0 =  Input.GetTouch(0);
			Touch f1 =  Input.GetTouch(1);
			
			float f0f1Dist = Vector3.Distance(f0.position,f1.position);
			// The distance is refreshed even on frames with no movement, so a new pinch is
			// measured from where the fingers were put down. On the frame a finger goes down, no
			// offset is measured, as the stored value is stale.
			if((f0.phase == TouchPhase.Moved || f1.phase == TouchPhase.Moved) && f0.phase != TouchPhase.Began && f1.phase != TouchPhase.Began) {
				// Positive when the fingers spread apart, negative when they close; the sign
				// matches the flag passed below.
				float offsetf0f1Dist = f0f1Dist - lastf0f1Dist;
				
				if(f0f1Dist > lastf0f1Dist){
					Main.ContralManager.PinchContral(true, offsetf0f1Dist);
				}
				else if(f0f1Dist < lastf0f1Dist) {
					Main.ContralManager.PinchContral(false, offsetf0f1Dist);
				}
			}
			lastf0f1Dist =f0f1Dist ;
		}
	}
}
