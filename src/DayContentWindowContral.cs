/*
 * Setting DayContent also writes its DayId into dayLabel.
 */
using UnityEngine;

public class DayContentWindowContral : MonoBehaviour {
	public UILabel dayLabel;
	private DayContent dayContent;

	public DayContent DayContent{
		get{
			return dayContent;
		}
		set{
			dayContent = value;
			dayLabel.text = value.DayId;
		}
	}
}
