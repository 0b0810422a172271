using System;

/// <summary>
/// What PlayerData writes to and reads from the binary save file.
/// </summary>
[Serializable]
public class GameData
{
    public SoloLevelsSettings[] soloLevelsSettings;
    public CompetitionsLevelsSettings[] competitionsLevelsSettings;
    public int missionLevel;
    public int highestLevel;
    public int steeringType;
    public int menuSteeringChoose;
    public int curentCar;
    public int gold;
    public CarSettings[] carSettings;
}
