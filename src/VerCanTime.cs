using UnityEngine;

public class VerCanTime : MonoBehaviour {
	public static float i = 30F;
    public GameObject VerButton;
    public UILabel label;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        i -= Time.deltaTime;
        int time = (int)i;
        if (i < 1F)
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
