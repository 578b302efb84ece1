/*
 * Pressing Escape opens a confirmation window, and confirming it quits the application. Quit loads
 * the window prefab, parents it to the main camera, resets its scale and position, points its
 * target at this object with the ConfirmQuit callback name, and sets its depth through Util.
 */
using UnityEngine;

public class QuitContral : MonoBehaviour {

	public GameObject confirmWindow;


	public QuitContral()
	{

	}

	public void Quit()
	{
		// Only one window exists at a time. While this reference is set, further Escape presses do
		// nothing.
		if( confirmWindow != null )
		{
			return;
		}
		confirmWindow = (GameObject)Instantiate(Resources.Load("Prefabs/Windows/ConfirmWindow"));
		confirmWindow.transform.parent = GameObject.FindGameObjectWithTag("MainCamera").transform;
		confirmWindow.transform.localScale = Vector3.one;
		confirmWindow.transform.localPosition = Vector3.zero;
		confirmWindow.GetComponent<ConfirmWindow>().target = this.gameObject;
		// Must match the name of ConfirmQuit below.
		confirmWindow.GetComponent<ConfirmWindow>().confirmFunction = "ConfirmQuit";
		confirmWindow.GetComponent<ConfirmWindow>().message = "确认退出吗？";
		Util.AddDepth(confirmWindow,Util.MaxDepth(GameObject.FindGameObjectWithTag("MainCamera")));
	}

	public void ConfirmQuit()
	{
		Application.Quit();
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			Quit();
		}
	}
}
