/// <summary>
/// Four directions numbered 0 to 3, with Invalid as -1.
/// </summary>
public enum eDirection
{
	Invalid = -1,
	Up    = 0,
	Down  = 1,
	Left  = 2,
	Right = 3
};
