/// <summary>
/// Serializable player record of settings, counts and per-level stars; each construction replaces
/// the shared current instance the scripts read.
/// </summary>
[System.Serializable]
public class PlayerVals 
{
	public static PlayerVals current;

	public int[,] LevelStars;

	public int[] Packs;
	public bool Music = true;
	public bool Sounds = true;
	public int Undos = 2;
	public int skips = 2;
	public bool NoAds = false;
	public bool hasRated = false;


	public PlayerVals()
	{
		current = this;
	}

}
