/// <summary>
/// One row of the local login history: sid and password.
/// </summary>
public class Loginlog {
	public string Sid { get; set; }
	public string Password { get; set; }
}
