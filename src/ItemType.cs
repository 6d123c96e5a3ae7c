/// <summary>
/// Five constants numbered implicitly, from Any as 0 to Function as 4.
/// </summary>
public enum ItemType
{
	Any,
	Algorithm,
	Command,
	Cycle,
	Function
}
