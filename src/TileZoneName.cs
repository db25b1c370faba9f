/// <summary>
/// Zone names, with transition zones such as Farm2Forest between the main zones.
/// </summary>
public enum TileZoneName
{
	Farm,
	Farm2Forest,
	ForestFromFarm,
	Forest2City,
	City,
	City2Forest,
	ForestFromCity,
	Forest2Farm
}
