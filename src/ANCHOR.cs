/// <summary>
/// Anchor positions, from free placement through center, edges and corners; BOTTOMRIGHT is set to
/// 9, the same value its position gives it.
/// </summary>
public enum ANCHOR
{
	FREE,
	CENTER,
	LEFT,
	RIGHT,
	TOP,
	BOTTOM,
	TOPLEFT,
	TOPRIGHT,
	BOTTOMLEFT,
	BOTTOMRIGHT = 9
}
