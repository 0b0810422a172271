/// <summary>
/// Enumerates item kinds; Barrel is the only one, with value zero.
/// </summary>
public enum ItemType {		
	Barrel
}
