/*
 * Publishes which mouse button is held as a static code, and flags the frames where that code
 * changes.
 */
using UnityEngine;

public class Click : MonoBehaviour
{
	public static bool NEW_ID;
	public static int ID = 0;

	void Update()
	{
		int newID;
		// Left wins when both buttons are held: 1 is left, 2 is right and 0 is none.
		if (Input.GetMouseButton(0))
			newID = 1;
		else if (Input.GetMouseButton(1))
			newID = 2;
		else
			newID = 0;

		// The assignment sits inside the condition, so NEW_ID is true only on a frame where the
		// code differs from the last frame.
		if (NEW_ID = (ID != newID))
			ID = newID;
	}
}
