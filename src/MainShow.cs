/*
 * Opens the app's list and content windows: each method calls a ShowObject's Show(), takes the
 * GameObject it returns, and passes a day, book or content value to that object's controller
 * component. ShowDayContent opens two windows, nesting the content window under the day list.
 */
using UnityEngine;

public class MainShow :GlobalBase{

    public ShowObject dayListShow;
    public ShowObject dayContentShow;
    public ShowObject miniGameDayListShow;//消消乐显示
    public ShowObject readListShow;//传统文化经典诵读的
    public ShowObject juniorDayListShow; //小学数学显示
    public void ShowDayContent( DayContent dayContent)
    {
        GameObject gameObject = dayListShow.Show();
        gameObject.GetComponent<DayListWindowContral>().ShowDayPage(dayContent.DayId);
        // This is set before dayContentShow.Show() runs, so that call sees the day list object
        // just opened as its parent.
        dayContentShow.parentObj = gameObject;//指定父节点
        GameObject temp = dayContentShow.Show();
        // The content is handed over only after Show() returns the new window.
        temp.GetComponent<DayContentWindowContral>().DayContent = dayContent;
  
    }
    public void ShowMiniGameDayContent(DayContent dayContent)
    {
        GameObject gameObject = miniGameDayListShow.Show();
        gameObject.GetComponent<MiniGameListWindowControl>().ShowDayPage(dayContent.DayId);


    }
    //显示传统文化经典诵读
    public void ShowReadList(string readId)
    {
        GameObject gameObject = readListShow.Show();
        gameObject.GetComponent<ReadListWindowContral>().ShowBookPage(readId);


    }
    //显示小学数学
    public void ShowJuniorDayList()
    {
        GameObject gameObject = juniorDayListShow.Show();
     

    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
