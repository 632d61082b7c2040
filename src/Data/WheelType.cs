/*
 * Names four wheel kinds; NONE comes first, so it is the default value.
 */
namespace Data{
	public enum WheelType{
		NONE,
		HALF,
		FULL,
		BONUS
	}
}
