/// <summary>
/// A reply's status code and text; callers treat Code "1" as success.
/// </summary>
public class ServerMessage {
	public string Code { get; set; }
	public string Message { get; set; }
}
