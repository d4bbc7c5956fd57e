/*
 * A MonoBehaviour singleton, created on first use, draws its GUI in OnGUI under a scale matrix. It
 * scales against a 1024x768 reference, calls the caption, text and button drawing steps in that
 * order, then restores the saved matrix. Two callbacks only write a log line.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
	const int originalWidth = 1024;
	const int originalHeight = 768;

	string _Title;
	string _Message;
	Vector3 scale;

	static MessageBox s_Instance = null;
	private MessageBox () { }

	public static MessageBox Instance
	{
		get
		{
			// The first access builds a GameObject named MessageBox and adds this component; later
			// accesses return that instance.
			if (s_Instance == null)
				s_Instance = new GameObject ("MessageBox").AddComponent<MessageBox> ();

			return s_Instance;
		}
	}

	void Start ()
	{
	}

	void Update ()
	{

	}

	public void OnGUI ()
	{
		// Both operands are ints, so the ratio truncates. At 1920x1080 it gives 1 and 1, and the
		// matrix stays unchanged; at 2048x1536 it gives 2 and 2, and the GUI is drawn at double
		// size.
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard

		if (scale.x > 1 && scale.y > 1) {
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		}




		DrawCaption ();

		DrawText ();

		DrawButton ();

		GUI.matrix = svMat; // restore matrix


	}

	void DrawCaption ()
	{
	}

	void DrawText ()
	{

	}

	void DrawButton ()
	{

	}

	public static void Callbackok ()
	{
		Debug.Log ("IOS CALL");
	}

	public void FailedLoadCallback (string message)
	{
		Debug.Log ("IOS CALL");
	}

}
