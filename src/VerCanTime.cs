/*
 * Counts down the shared static remainTime each frame and shows the whole seconds left, so 59.7
 * shows 59. Below one second it reactivates VerButton and deactivates itself.
 */
using UnityEngine;

public class VerCanTime : MonoBehaviour {
	public static float remainTime = 30F;
    public GameObject VerButton;
    public UILabel label;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        remainTime -= Time.deltaTime;
        int time = (int)remainTime;
        if (remainTime < 1F)
        {
            VerButton.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            label.text = "如未收到验证码\n" + time + "秒后重试";
        }
	}
}
