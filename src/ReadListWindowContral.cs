/*
 * ShowBookPage records the read id and shows it in bookLabel.
 */
using UnityEngine;

public class ReadListWindowContral : MonoBehaviour {
	public UILabel bookLabel;
	public string readId;

	public void ShowBookPage(string readId){
		this.readId = readId;
		bookLabel.text = readId;
	}
}
