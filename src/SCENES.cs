/// <summary>
/// Build indexes of the scenes loaded by name.
/// </summary>
public enum SCENES
{
	LOAD = 1
}
