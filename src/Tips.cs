/// <summary>
/// Title, body text and size of a tip.
/// </summary>
public class Tips {
	public string Title { get; set; }
	public string Content { get; set; }
	public int Width { get; set; }
	public int Height { get; set; }
}
