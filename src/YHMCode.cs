/// <summary>
/// Carries a single Yhmcode string.
/// </summary>
public class YHMCode {
	public string Yhmcode { get; set; }
}
