/// <summary>
/// Serializable record holding a float time, a name and an array of Wave objects.
/// </summary>
[System.Serializable]
public class CheckPoints 
{
	public float TimeToReach;
	public Wave[] AllWaves;
	public string Name = string.Empty;
}
