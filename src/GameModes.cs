/// <summary>
/// Lists the available game modes, from training through tournaments, as distinct values.
/// </summary>
public enum GameModes 
{
	TRAINING,
	COMPETITIONS,
	SOLO,
	MULTIPLAYER,
	TOURNAMENTS
}
