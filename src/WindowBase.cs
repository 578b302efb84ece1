/*
 * Show activates the object; Close destroys it rather than hiding it.
 */
using UnityEngine;

public class WindowBase : GlobalBase {

	public virtual void Show(){
		gameObject.SetActive(true);
	}

	public virtual void Close(){
		Destroy(gameObject);
	}
}
