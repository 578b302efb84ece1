/*
 * Holds a transform's local x, y or both at the values captured in Start. It reapplies them either
 * every frame or each time the object is enabled, depending on type. Custom applies the same lock
 * on demand, whatever type is set.
 */
using UnityEngine;

public class LockPosition : MonoBehaviour {

	public enum Direction{
		X,
		Y,
		All
	}
	public enum Type{
		OnEnable,
		Update
	}

	public Direction dir = Direction.X;
	/// <summary>
	/// -1 means that axis is not locked. Start overwrites both values with the current position, so
	/// an object sitting exactly at -1 is never locked on that axis.
	/// </summary>
	public float x = -1;
	public float y = -1;
	public Type type = Type.Update;
	
	void Start () {
		x = transform.localPosition.x;
		y = transform.localPosition.y;
	}

	public void Custom(){
		// z is always taken from the current position. With All, both x and y must differ from -1
		// or nothing moves.
		if(dir == Direction.All && x != -1 && y != -1){
			transform.localPosition = new Vector3(x,y,transform.localPosition.z);
		}
		if(dir==Direction.X && x != -1){
			transform.localPosition = new Vector3(x,transform.localPosition.y,transform.localPosition.z);
		}
		if(dir==Direction.Y && y != -1){
			transform.localPosition = new Vector3(transform.localPosition.x,y,transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// OnEnable runs before Start on the first enable, so that first call sees the inspector
	/// values, not the captured position.
	/// </summary>
	void OnEnable () {
		if(type == Type.OnEnable){
			if(dir == Direction.All && x != -1 && y != -1){
				transform.localPosition = new Vector3(x,y,transform.localPosition.z);
			}
			if(dir==Direction.X && x != -1){
				transform.localPosition = new Vector3(x,transform.localPosition.y,transform.localPosition.z);
			}
			if(dir==Direction.Y && y != -1){
				transform.localPosition = new Vector3(transform.localPosition.x,y,transform.localPosition.z);
			}
		}
	}
	void Update () {
		if(type == Type.Update){
		if(dir == Direction.All && x != -1 && y != -1){
			transform.localPosition = new Vector3(x,y,transform.localPosition.z);
		}
		if(dir==Direction.X && x != -1){
			transform.localPosition = new Vector3(x,transform.localPosition.y,transform.localPosition.z);
		}
		if(dir==Direction.Y && y != -1){
			transform.localPosition = new Vector3(transform.localPosition.x,y,transform.localPosition.z);
		}
		}
	}
}
