/*
 * Declares two serializable int-backed enums, each valued 0 through 3.
 */
using System;

[Serializable]
public enum hider : int
{
	none = 0,
	beforeAndAfter = 1,
	before = 2,
	after = 3
}

[Serializable]
public enum TargetKind : int
{
	main = 0,
	interactive = 1,
	trigger = 2,
	none = 3
}
