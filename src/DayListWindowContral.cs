/*
 * ShowDayPage records the day id and shows it in dayLabel.
 */
using UnityEngine;

public class DayListWindowContral : MonoBehaviour {
	public UILabel dayLabel;
	public string dayId;

	public void ShowDayPage(string dayId){
		this.dayId = dayId;
		dayLabel.text = dayId;
	}
}
