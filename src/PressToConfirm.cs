/*
 * Confirms only after a press is held for longer than holdOkTime seconds. OnPress starts the
 * timer, OnRelease cancels it, and Update measures the hold each frame and calls Confirm once the
 * hold is long enough.
 */
using UnityEngine;

public class PressToConfirm : ConfirmWindow {
	public float holdOkTime = 3; // second
	public float holdStartTime;
	public float holdTime;
	public bool isHold = false;

	public void OnPress()
	{
		isHold = true;
		holdStartTime = Time.time;
	}

	public void OnOver()
	{
		if( isHold )
		{
			// Each OnOver during a hold restarts the count from the current time.
			holdStartTime = Time.time;
		}
	}

	public void OnRelease()
	{
		isHold = false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	public override void Update () {
		if(!isHold)
		{
			holdStartTime = 0;
			holdTime = 0;
		}
		if( isHold )
		{
			holdTime = Time.time - holdStartTime;

		}
		if( isHold && holdTime > holdOkTime )
		{
			// Cleared before Confirm so that one hold fires Confirm only once.
			isHold = false;
			Confirm();

		}
	}
}
