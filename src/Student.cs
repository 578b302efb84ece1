/// <summary>
/// An account's fields, all kept as strings.
/// </summary>
public class Student {
	public string Sid { get; set; }
	public string Password { get; set; }
	public string Mobile { get; set; }
	public string Yhmcode { get; set; }
	//购买时长（月）
	public string Text { get; set; }
}
