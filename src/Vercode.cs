/// <summary>
/// Verification record: sid, code and phone.
/// </summary>
public class Vercode {
	public string Sid { get; set; }
	public string Code { get; set; }
	public string Phone { get; set; }
}
