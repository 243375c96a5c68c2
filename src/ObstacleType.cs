public enum ObstacleType
{
	NORMAL,
	EXPLOSIVE
}
