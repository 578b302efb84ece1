/// <summary>
/// Data holder for a day id, shown by DayContentWindowContral.
/// </summary>
public class DayContent {
	public string DayId { get; set; }
}
