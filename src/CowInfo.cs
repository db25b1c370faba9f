/// <summary>
/// Enums for cow kinds, cow body parts, and cow states from ready to launch through landing, plus
/// NOT_INITIALIZED.
/// </summary>
public enum COW_ID
{
	SIMPLE_COW,
	TROLL_COW,
	VIKING_COW,
	CRAZY_COW,
	HIPPIE_COW,
	FANTASY_COW,
	SOLDIER_COW,
	BALLET_COW,
	FAST_COW
}



public enum COWDUMMY
{
	BODYUP,
	HEAD,
	BODYDOWN,
	TAIL
}



public enum COWSTAT
{
	READY_TO_LAUNCH,
	DRAGGED,
	FLYING,
	LAND,
	NOT_INITIALIZED,
}
