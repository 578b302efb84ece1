/*
 * Data holder for a login result: the student, a list of service entries, string maps of
 * parameters and of per-payment settings, a Yhmcode, and text fields.
 */
using System.Collections.Generic;

public class LoginReturnObj {
	public Student Student { get; set; }
	//服务 {"ProductCode","EndTime"(Unix秒)}
	public List<Dictionary<string,string>> StudentServiceList { get; set; }
	public Dictionary<string,string> Param { get; set; }
	public Dictionary<string,string> Apple { get; set; }
	public Dictionary<string,string> Alipay { get; set; }
	public Dictionary<string,string> Weixin { get; set; }
	public string Yhmcode { get; set; }
	//以下仅传给StudentInfoManager
	public string StudyTask { get; set; }
	public string CharacterAmount { get; set; }
	public string TableTimestampList { get; set; }
	public string StudentConfig { get; set; }
	public string JuniorTaskList { get; set; }
	public string BookAmountList { get; set; }
	public string PinyinStudyTask { get; set; }
	public string UserList { get; set; }
}
