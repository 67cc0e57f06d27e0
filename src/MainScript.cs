/*
 * Runs the box-filling puzzle. It loads a level's cube layout from a comma-separated text
 * resource, orbits the camera and light around the box, turns swipes and arrow presses into box
 * rotations, and turns taps into raycasts that send an addCubes message to the clicked collider.
 * Most state is static so other scripts can read and write the grids and flags. Each frame Update
 * eases the camera and counts down an input cooldown. Once no combiner is stretching, it checks
 * for a win or loss, reads touch input and groups new cubes under a combiner. A win or loss pauses
 * play, records stars and saves.
 */
using UnityEngine;


using UnityEngine.UI;
using System.Collections.Generic;


public class MainScript : MonoBehaviour {
	public Transform bevelCube;
	public Transform shadowCube;
	public Transform box;
	public Transform present;
	public Transform combiner;
	public Camera mainCamera;
	public Canvas FP;
	public AudioSource turnBoxSound;
	public AudioSource winSound;
	public AudioSource LoseSound;
	public AudioSource undoSound;
	public AudioSource MainTrack;
	public Text StarTally;
	public Transform DLight;
	public GameObject AchHandler;
	public GameObject RateWindow;
	public GameObject[] gifts;

	/// <summary>
	/// Orbit distance of the camera from the box centre; the light orbits at the same distance
	/// because radOff stays 0.
	/// </summary>
	public float radius = 20;   
	/// <summary>
	/// Current camera angles in degrees, eased each frame toward TargetAngleX and TargetAngleY by
	/// handleCamera.
	/// </summary>
	public float rotationY = 45;   
	public float rotationX = 45;
	public static int StretchSide = 0;
	/// <summary>
	/// Light angle offsets from the camera: pitch +60, and yaw ±60 with the sign chosen by flipped.
	/// </summary>
	private float rXoff = 60;
	private float rYoff = 60;

	public bool check_win = true;
	public bool skipped = false;
	public bool meshCombined = true;
	public bool adshown = false;
	public bool rateShown = false;

	public GameObject plane;
	public static GameObject [] planes;

	public static bool been_clicked = false;

	/// <summary>
	/// Cell grids indexed [x,y,z], so the fixed size 10 caps the box edge L at 10; getWinCondition
	/// counts a positions entry of 1 as a filled cell.
	/// </summary>
	public static int [,,] positions;
	public static int [,,] past_positions;
	/// <summary>
	/// Cube objects by cell; deleteCubes replaces the whole array for each level.
	/// </summary>
	public static GameObject[,,] cubes;
	public static List<GameObject> Stretchcubes;
	public static List<GameObject> combiners;
	public static List<GameObject> arrows;
	public static bool animation_complete = true;
	public static bool wonGift = false;

	/// <summary>
	/// Edge length of the box in cells, derived from the length of the level data in loadCubes.
	/// </summary>
	public static int L = 0;

	public GameObject WinWindow;
	public GameObject LoseWindow;
	public GameObject GameDisplay;
	public GameObject UndoDisplay;
	public GameObject TutorialDisplay;
	public GameObject CreditsWindow;

	public static int currLevel = 1;
	public static int maxLevel = 50;

	/// <summary>
	/// Turn limits of the current level, all derived from the first value of the level file.
	/// </summary>
	public static int Turns = 0;
	public static int maxTurns = 0;
	public static int threeStarTurns = 0;
	public static int twoStarTurns = 0;
	public static int oneStarTurns = 0;
	private float radOff = 0;
	public string [] Level;

	public int [] debugInts;

	public static int currentStars = 10;

	/// <summary>
	/// True after an odd number of vertical flips; it reverses the left/right turn direction and
	/// the light's yaw offset.
	/// </summary>
	public static bool flipped = false;

	public static float TargetAngleX = 45f;
	public static float TargetAngleY = 45f;

	/// <summary>
	/// Set by a tap that hit something and cleared by getWinCondition, so one tap's result is
	/// judged before the next tap is taken.
	/// </summary>
	private bool clicked = false;

	public RawImage star1;
	public RawImage star2;
	public RawImage star3;

	public Vector2 Tp1;
	public Vector2 Tp2;

	public static int starCount = 0;
	public static bool paused = false;
	public GameObject UAH; 

	public static int plays = 0;

	/// <summary>
	/// Input lockout counted down by 90 per second in Update, so 30 lasts about a third of a
	/// second; board input waits until it reaches 0.
	/// </summary>
	public static float cooldown = 30;

	/// <summary>
	/// A fresh PlayerVals is made first so PlayerVals.current is set before loading and before the
	/// Music check below.
	/// </summary>
	void Start () {
		new PlayerVals ();
		Stretchcubes = new List<GameObject> ();
		combiners = new List<GameObject> ();
		arrows = new List<GameObject> ();

		debugInts = new int[10];

		GameIO.Load ();

		if(PlayerVals.current.Music)
			MainTrack.Play (); 
		Debug.Log ("NO Ads:" + PlayerVals.current.NoAds);





		positions = new int[10,10,10];
		past_positions = new int[10,10,10];

		cubes = new GameObject[10,10,10];
		planes = new GameObject[6];

		// The six planes are made once here and are only moved and shown for each level by
		// placePlanes.
		for (int i = 0; i < planes.Length; i++)
			planes[i] = Instantiate (plane).gameObject;
		
	}

	/// <summary>
	/// Turns a finger or mouse move into a box turn along its larger axis when it is longer than a
	/// tenth of the screen height; true means a turn was made. On a 1080-pixel screen the limit is
	/// 108, so a move from (500,500) to (300,520) is 201 long and mostly leftward, and
	/// LeftArrowClick runs.
	/// </summary>
	bool GetSwipe(Vector2 Tpos1, Vector2 Tpos2) {
		float mindist = 0.1f * Screen.height;
		float dist = Vector2.Distance (Tpos1, Tpos2);
		if (dist > mindist) {
			if (Mathf.Abs (Tpos1.x - Tpos2.x) > Mathf.Abs (Tpos1.y - Tpos2.y)) {
				if (Tpos1.x - Tpos2.x > 0) {
					LeftArrowClick ();
					return true;
				} else if (Tpos1.x - Tpos2.x < 0) {
					RightArrowClick ();
					return true;
				}
			}
			// An exact diagonal, with equal x and y distances, matches neither axis; the cooldown
			// restarts and false is returned, so the caller treats it as a tap.
			if (Mathf.Abs (Tpos1.x - Tpos2.x) < Mathf.Abs (Tpos1.y - Tpos2.y)) {
				if (Tpos1.y - Tpos2.y > 0) {
					DownArrowClick ();
					return true;
				} else if (Tpos1.y - Tpos2.y < 0) {
					UpArrowClick ();
					return true;
				}
			}
			cooldown = 30;
		}
		return false;
	}

	/// <summary>
	/// Needs a spare skip and a level after this one. Setting skipped forces getWinCondition into
	/// its three-star win, which also saves, and the skip is spent after that.
	/// </summary>
	public void Skip()
	{
		if (PlayerVals.current.skips > 0 && currLevel < maxLevel)
		{
			skipped = true;
			getWinCondition (L);
			PlayerVals.current.skips--;
			GameIO.Save ();
		}
	}

	/// <summary>
	/// Takes back the last turn. The newest combiner is destroyed, and every cell whose
	/// past_positions value equals Turns is cleared, so past_positions is read as the turn on which
	/// each cell was filled. Each call spends one undo.
	/// </summary>
	public void Undo()
	{
		if (Turns > 0 && PlayerVals.current.Undos > 0) {
			if(PlayerVals.current.Sounds)
				undoSound.Play ();

			var delCombiner = combiners[combiners.Count - 1];
			combiners.Remove(combiners[combiners.Count - 1]);
			Destroy (delCombiner);

			for(int x = 0; x < 10; x++)
				for(int y = 0; y < 10; y++)
					for(int z = 0; z < 10; z++)
						if(past_positions[x,y,z] == Turns)
						{
							positions [x, y, z] = past_positions [x, y, z] = 0;
							Destroy (cubes [x, y, z]);
						}

			PlayerVals.current.Undos--;
			Turns--;
		}
	}

	/// <summary>
	/// Clears the previous board and per-level flags before reading resource level plus the number
	/// as comma-separated values. Only level 1 starts the tutorial, which also blocks taps in
	/// makeCubes.
	/// </summary>
	public void loadLevel(int lvl)
	{
		deleteCubes ();
		wonGift = false;
		Turns = 0;
		maxTurns = 0;
		L = 0;
		skipped = false;
		adshown = false;

		TextAsset mytxtData = (TextAsset)Resources.Load("level"+lvl);
		string txt = mytxtData.text;
		Level = txt.Split(',');

		flipped = false;
		loadCubes (Level);

		if (lvl == 1) {
			TutorialDisplay.SetActive (true);
			TutorialBehaviour.taps = 0;
			TutorialBehaviour.TutorialProgression = 0;
			TutorialBehaviour.tutorialBegin = true;
		}
		else {
			TutorialBehaviour.tutorialBegin = false;
			TutorialDisplay.SetActive (false);
		}
	}

	/// <summary>
	/// Replaces the board with the prize for this level. The camera is set at fixed angles and
	/// zoom, and the present and gifts[currLevel - 1] are placed 5 units below the box centre, so
	/// gifts needs an entry for every level.
	/// </summary>
	private void give_gift()
	{

		deleteCubes ();
		mainCamera.orthographicSize = 6;

		giftCamera ();

		present.position = new Vector3 (L - 1, L - 1 - 5, L - 1);
		present.gameObject.SetActive (true);
		box.gameObject.SetActive (false);
		gifts [currLevel - 1].transform.position = new Vector3 (L - 1, L - 1 - 5, L - 1);
		gifts [currLevel - 1].SetActive (true);
		wonGift = true;
	}
	
	/// <summary>
	/// Counts the levels with exactly 3 stars across the 5 by 25 star grid.
	/// </summary>
	bool getThreeStars(int minCount)
	{
		int count = 0;
		if (PlayerVals.current != null) {
			for (int i = 0; i < 5; i++)
				for (int j = 0; j < 25; j++) {
					if (PlayerVals.current.LevelStars [i, j] == 3) {
						count++;
					}
				}
		}
		return count >= minCount;
	}

	/// <summary>
	/// Counts the levels with at least one star across the 5 by 25 star grid.
	/// </summary>
	bool getWins(int minCount)
	{
		int count = 0;
		if (PlayerVals.current != null) {
			for (int i = 0; i < 5; i++)
				for (int j = 0; j < 25; j++) {
					if (PlayerVals.current.LevelStars [i, j] > 0) {
						count++;
					}
				}
		}
		return count >= minCount;
	}

	/// <summary>
	/// Requests every achievement whose threshold is met on each call, so thresholds reached
	/// earlier are requested again.
	/// </summary>
	void setAchievements()
	{
		if (getWins (1)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_PLAY_ONE");
		}

		if (getWins (5)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_PLAY_FIVE");
		}

		if (getWins (10)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_PLAY_TEN");
		}

		if (getWins (25)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_PLAY_TWENTY_FIVE");
		}

		if (getWins (50)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_PLAY_FIFTY");
		}

		if (getThreeStars (1)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_COLLECT_ONE");
		}

		if (getThreeStars (5)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_COLLECT_FIVE");
		}


		if (getThreeStars (10)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_COLLECT_TEN");
		}

		if (getThreeStars (25)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_COLLECT_TWENTY_FIVE");
		}

		if (getThreeStars (50)) {
			AchHandler.GetComponent<AchievementsHandler> ().GetAchievement ("ACHIEVEMENT_ID_COLLECT_FIFTY");
		}

	}

	void getWinCondition(int _L)
	{
		// The level number maps to star slot [posx, posy - 1]: level 30 gives posx 1 and posy 5,
		// which is slot [1,4], and level 25 gives slot [0,24].
		int posx = (currLevel - 1) / 25;
		int posy = (currLevel - posx*25);

		int count = 0;
		int maxX = 0;
		int maxY = 0;
		int maxZ = 0;

		// Counts the filled cells and records the highest index reached on each axis.
		for (int i = 0; i < 10; i++)
			for (int j = 0; j < 10; j++)
				for (int k = 0; k < 10; k++) {
					if (positions [i, j, k] == 1) {
						count++;
						if (maxX < i) maxX = i;
						if (maxY < j) maxY = j;
						if (maxZ < k) maxZ = k;
					}
				}

		// A win needs the cubes to reach the far corner L-1 on every axis within maxTurns and,
		// below, all L³ cells filled (27 for L = 3); skipped bypasses both. If the corner is
		// reached but cells are missing, nothing below runs and paused keeps its value.
		if (skipped || (maxX == _L - 1 && maxY == _L - 1 && maxZ == _L - 1 && Turns <= maxTurns)) {
			if (count == _L * _L * _L || skipped) {
				// With threeStarTurns 4, up to 4 turns give 3 stars and the gift, 5 turns give 2
				// stars, and 6 or 7 give 1 star; 8 turns is past maxTurns and loses.
				if (Turns <= threeStarTurns || skipped) {
					starCount = 3;
					star1.gameObject.SetActive (true);
					star2.gameObject.SetActive (true);
					star3.gameObject.SetActive (true);
					give_gift ();
				} else if (Turns <= twoStarTurns) {
					starCount = 2;
					star1.gameObject.SetActive (true);
					star2.gameObject.SetActive (true);
					star3.gameObject.SetActive (false);
				} else { 
					starCount = 1;
					star1.gameObject.SetActive (true);
					star2.gameObject.SetActive (false);
					star3.gameObject.SetActive (false);
				}

				// Only a result at least as good as the stored one is written, so replays never
				// lower a level's stars.
				if (PlayerVals.current.LevelStars [posx, posy - 1] <= starCount) {
					PlayerVals.current.LevelStars [posx, posy - 1] = starCount;
					currentStars = TotalStars ();
				}
				paused  = true;
				WinWindow.GetComponent<WinWindowScript> ().SF = 0;
				deleteArrows ();
				if(PlayerVals.current.Sounds)
					winSound.Play ();
				WinWindow.SetActive (true);
				GameDisplay.SetActive (false);
				UndoDisplay.SetActive (false);
				TutorialDisplay.SetActive (false);
				setAchievements ();

				GameIO.Save ();
			}
		} else if (maxX > _L - 1 || maxY > _L - 1 || maxZ > _L - 1 || Turns > maxTurns) {
			paused = true;
			UndoDisplay.SetActive (false);
			GameDisplay.SetActive (false);
			LoseWindow.GetComponent<LoseWindowScript> ().SF = 0;
			TutorialDisplay.SetActive (false);
			deleteArrows ();
			if(PlayerVals.current.Sounds)
				LoseSound.Play ();
			LoseWindow.SetActive (true);

			GameIO.Save ();
		} else {
			paused = false;
		}
		// Clearing clicked lets makeCubes accept the next tap.
		clicked = false;
	}

	/// <summary>
	/// Puts one plane on each side of the box, 1.1·L from its centre L-1, which matches the box
	/// scale; for L = 3 the centre is 2 and the planes sit at -1.3 and 5.3. Planes 0 and 3 face z,
	/// 1 and 4 are turned to face y, and 2 and 5 face x.
	/// </summary>
	void placePlanes(int _L)
	{
		var planesPositions = new Vector3 [6];

		planesPositions [0] = new Vector3(_L - 1, _L - 1, -(1+0.1f*_L));
		planesPositions [1] = new Vector3(_L - 1, -(1+0.1f*_L), _L - 1);
		planesPositions [2] = new Vector3(-(1+0.1f*_L), _L - 1, _L - 1);

		planesPositions [3] = new Vector3(_L - 1, _L - 1 , 2.1f*_L - 1.0f);
		planesPositions [4] = new Vector3(_L - 1, 2.1f*_L - 1.0f, _L - 1);
		planesPositions [5] = new Vector3(2.1f*_L - 1.0f, _L - 1, _L - 1);

		var scaleFactor = 0.825f * _L;

		for (int i = 0; i < 6; i++) {
			planes [i].transform.position = planesPositions [i];
			planes [i].transform.localScale = new Vector3 (scaleFactor, scaleFactor);
			planes [i].SetActive (true);
		}

		planes [0].transform.localEulerAngles = planes [3].transform.localEulerAngles = new Vector3 (0, 0, 0);
		planes [1].transform.localEulerAngles = planes [4].transform.localEulerAngles = new Vector3 (90, 0, 0);
		planes [2].transform.localEulerAngles = planes [5].transform.localEulerAngles = new Vector3 (0, 90, 0);

	}

	/// <summary>
	/// The first value sets the turn limits, and the remaining values are cells read with x
	/// outermost and z innermost. A 1 places a base cube, a 2 places a shadow cube, and other
	/// values leave the cell empty.
	/// </summary>
	void loadCubes(string [] levelData)
	{
		int j = 0;
		threeStarTurns = int.Parse(levelData[j]);
		twoStarTurns = threeStarTurns + 1;
		oneStarTurns = threeStarTurns + 2;
		maxTurns = threeStarTurns + 3;
		// The edge is the truncated cube root of the value count plus one: 28 values (1 + 27
		// cells) give the cube root of 29, about 3.07, so L = 3.
		L = (int) Mathf.Pow (levelData.Length -j + 1, 1.0f / 3.0f);
	
		for (int i = 0; i < L; i++) {
			for (int k = 0; k < L; k++) {
				for (int l = 0; l < L; l++) {
					j++;
					if (int.Parse( levelData[ j ]) == 1) {
						// Cubes sit 2 units apart, so cell i is at 2i and the box centre is at
						// L-1.
						var clone = Instantiate (bevelCube, new Vector3(i*2,k*2,l*2), Quaternion.identity);
						cubes[i, k, l] = clone.gameObject;
						clone.gameObject.SetActive (true);
						clone.GetComponent<cubeBehaviour> ().baseCube = true;
						clone.GetComponent<cubeBehaviour> ().index = new Vector3 (i, k, l);
						clone.SendMessage ("setPos", true);
					}
					if (int.Parse( levelData[ j ]) == 2) {
						var clone = Instantiate (shadowCube, new Vector3(i*2,k*2,l*2), Quaternion.identity);
						cubes[i, k, l] = clone.gameObject;
						clone.gameObject.SetActive (true);
						clone.GetComponent<cubeBehaviour> ().index = new Vector3 (i, k, l);
						clone.SendMessage ("setShadowPos");
					}
				}
			}
		}

		box.position = new Vector3 (L - 1, L - 1, L - 1);
		box.gameObject.SetActive (true);
		box.localScale = new Vector3 (1.1f * L, 1.1f * L, 1.1f * L);
		// Zoom and camera targets are reset for the new box size, and cooldown 30 holds input back
		// briefly after loading.
		mainCamera.orthographicSize = 3 * L;
		Tp1 = Tp2 = Vector2.zero;
		TargetAngleY = TargetAngleX = 45;
		placePlanes (L);
		cooldown = 30;
		paused = false;

	}

	/// <summary>
	/// Sums the stars over all 125 slots, or returns 0 when no player record exists.
	/// </summary>
	public int TotalStars()
	{
		int sum = 0;
		if (PlayerVals.current != null) {
			for (int i = 0; i < 5; i++)
				for (int j = 0; j < 25; j++) {
					sum += PlayerVals.current.LevelStars [i, j];
				}
			return sum;
		} 
		else 
			return 0;
	}

	/// <summary>
	/// Resets every cube's been_checked flag; makeCubes runs this before each new click is sent.
	/// </summary>
	public void clearChecks()
	{
		for(int i = 0; i < 10; i ++)
			for(int j = 0; j < 10; j ++)
				for(int k = 0; k < 10; k ++)
					if(cubes[i,j,k] != null)
						cubes[i,j,k].GetComponent<cubeBehaviour>().been_checked = false;
	}

	/// <summary>
	/// Grid cells are zeroed only where a cube object exists. The cube array is replaced, and every
	/// combiner is destroyed and the list emptied, so Undo has nothing left from the old board.
	/// </summary>
	private void deleteCubes()
	{
		for (int i = 0; i < 10; i++)
			for (int j = 0; j < 10; j++)
				for (int k = 0; k < 10; k++)
					if (cubes [i, j, k] != null) {
						positions [i, j, k] = past_positions [i, j, k] = 0;
						Destroy (cubes [i, j, k].gameObject);
					}

		foreach(GameObject it in combiners)
			Destroy (it);
		combiners.Clear ();
		cubes = new GameObject[10,10,10];
	}

	/// <summary>
	/// Ignored during the tutorial and while a previous tap is still unjudged. A hit sends addCubes
	/// with the hit point, then arms the win check, restarts the cooldown, schedules CombineCubes
	/// through meshCombined and removes the arrows.
	/// </summary>
	void makeCubes()
	{
		if (TutorialBehaviour.tutorialBegin || clicked)
			return;
		clearChecks ();
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
			hit.collider.SendMessage ("addCubes", hit.point);
			clicked = true;
			check_win = true;
			cooldown = 30;
			meshCombined = false;
			deleteArrows ();
	
		}
	}

	/// <summary>
	/// Queues a 90° turn that handleCamera eases toward; when flipped the sign is reversed so the
	/// turn keeps its on-screen direction while the view is upside down.
	/// </summary>
	public void RightArrowClick()
	{
		if(PlayerVals.current.Sounds)
			turnBoxSound.Play ();
		TargetAngleY += flipped ? -90 : 90;  
	}

	public void LeftArrowClick()
	{
		if(PlayerVals.current.Sounds)
			turnBoxSound.Play ();
		TargetAngleY -= flipped ? -90 : 90;  
	}

	/// <summary>
	/// A vertical move flips the view by 180° and toggles flipped; repeated flips accumulate in
	/// TargetAngleX.
	/// </summary>
	public void DownArrowClick()
	{
		if(PlayerVals.current.Sounds)
			turnBoxSound.Play ();
		TargetAngleX += 180;
		flipped = !flipped;
	}

	public void UpArrowClick()
	{
		if(PlayerVals.current.Sounds)
			turnBoxSound.Play ();
		TargetAngleX -= 180;
		flipped = !flipped;
	}

	/// <summary>
	/// Sets the camera at angles 45 and -45 at once, with no easing, using the same orbit maths as
	/// handleCamera.
	/// </summary>
	void giftCamera()
	{
		rotationX = 45;
		rotationY = -45;

		Camera.main.transform.localEulerAngles = new Vector3 (rotationX, rotationY, 0);

		var lightRotationX = rotationX + rXoff;
		var lightRotationY = rotationY + (flipped ? rYoff : -rYoff);

		DLight.localEulerAngles = new Vector3(lightRotationX, lightRotationY, 0);

		// The camera sits at radius along (sin yaw·cos pitch, sin pitch, cos yaw·cos pitch), with
		// 180° added to yaw so it sits opposite the way it faces. For pitch 45, yaw angle 45 and
		// radius 20, this gives about (-10, 14.1, -10) from the centre.
		float yaw = (180 + rotationY) * Mathf.PI / 180;  
		float pitch = rotationX * Mathf.PI / 180;   
		float cameraX = radius * Mathf.Sin (yaw) * Mathf.Cos (pitch);   
		float cameraZ = radius * Mathf.Cos (yaw) * Mathf.Cos (pitch);   
		float cameraY = radius * Mathf.Sin (pitch); 

		float lightYaw = (180 + lightRotationY) * Mathf.PI / 180;  
		float lightPitch = lightRotationX * Mathf.PI / 180;   
		float lightX = (radius + radOff) * Mathf.Sin (lightYaw) * Mathf.Cos (lightPitch);   
		float lightZ = (radius + radOff) * Mathf.Cos (lightYaw) * Mathf.Cos (lightPitch);   
		float lightY = (radius + radOff) * Mathf.Sin (lightPitch);  

		// Offsetting by L-1 on each axis centres the orbit on the box.
		Camera.main.transform.position = new Vector3 (cameraX + (L - 1), cameraY + (L - 1), cameraZ + (L - 1)); 
		DLight.position = new Vector3 (lightX + (L - 1), lightY + (L - 1), lightZ + (L - 1)); 		
	}

	void handleCamera()
	{

		// Each frame closes a tenth of the remaining gap and snaps once within 0.5°, so a 90° turn
		// moves 9°, then 8.1°, and so on.
		if (Mathf.Abs (TargetAngleX - rotationX) > 0.5f) {
			rotationX += (TargetAngleX - rotationX) / 10;
		} else
			rotationX = TargetAngleX;
		
		if (Mathf.Abs (TargetAngleY - rotationY) > 0.5f) {
			rotationY += (TargetAngleY - rotationY) / 10;  
		} else
			rotationY = TargetAngleY;

		Camera.main.transform.localEulerAngles = new Vector3 (rotationX, rotationY, 0);
		var lightRotationX = rotationX + rXoff;
		var lightRotationY = rotationY + (flipped ? rYoff : -rYoff);
		DLight.localEulerAngles = new Vector3(lightRotationX, lightRotationY, 0);

		float yaw = (180 + rotationY) * Mathf.PI / 180;  
		float pitch = rotationX * Mathf.PI / 180;   
		float cameraX = radius * Mathf.Sin (yaw) * Mathf.Cos (pitch);   
		float cameraZ = radius * Mathf.Cos (yaw) * Mathf.Cos (pitch);   
		float cameraY = radius * Mathf.Sin (pitch); 

		float lightYaw = (180 + lightRotationY) * Mathf.PI / 180;  
		float lightPitch = lightRotationX * Mathf.PI / 180;   
		float lightX = (radius + radOff) * Mathf.Sin (lightYaw) * Mathf.Cos (lightPitch);   
		float lightZ = (radius + radOff) * Mathf.Cos (lightYaw) * Mathf.Cos (lightPitch);   
		float lightY = (radius + radOff) * Mathf.Sin (lightPitch); 
		Camera.main.transform.position = new Vector3 (cameraX + (L - 1), cameraY + (L - 1), cameraZ + (L - 1)); 
		DLight.position = new Vector3 (lightX + (L - 1), lightY + (L - 1), lightZ + (L - 1)); 
		
	}

	/// <summary>
	/// GetKey is true on every frame a key is held, so holding a key adds another 90° or 180° each
	/// frame.
	/// </summary>
	void handle_keys()
	{
		if (Input.GetKey (KeyCode.A)) 
		{
			LeftArrowClick();
			cooldown = 30;
		}

		if (Input.GetKey (KeyCode.D)) 
		{
			RightArrowClick();
			cooldown = 30;
		}

		if (Input.GetKey (KeyCode.W)) 
		{
			UpArrowClick();
			cooldown = 30;
		}

		if (Input.GetKey (KeyCode.S)) 
		{
			DownArrowClick();
			cooldown = 30;
		}

		if (Input.GetMouseButtonDown(0)) 
		{
			makeCubes();
		}


	}

	/// <summary>
	/// Only the first touch counts. Its start is stored, and on release a long move turns the box
	/// while a short or exact-diagonal move is taken as a tap.
	/// </summary>
	void handleAndroidCntrl()
	{

		if (Input.touchCount > 0) {
			var myTouch = Input.touches [0];
			if (myTouch.phase == TouchPhase.Began) {
				Tp1 = myTouch.position;
			}
			if (myTouch.phase == TouchPhase.Ended) {
				Tp2 = myTouch.position;
				if (!GetSwipe (Tp1, Tp2)) {
					makeCubes ();
				}
			}
		}
	}

	/// <summary>
	/// Mouse counterpart of handleAndroidCntrl, where press and release stand for the touch start
	/// and end.
	/// </summary>
	void EmulateAndroidCntrl()
	{
		if (Input.GetMouseButtonDown (0)) {
			Tp1 = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0)) {
			Tp2 = Input.mousePosition;
			if (!GetSwipe (Tp1, Tp2)) {
				makeCubes ();
			}

		}


	}

	public void deleteArrows()
	{
		foreach(GameObject it in arrows)
			Destroy (it);
		arrows.Clear ();
	}

	/// <summary>
	/// True when no combiner reports stretching, including when there are no combiners.
	/// </summary>
	private bool checkAnim()
	{
		bool allClear = true;

		foreach (var it in combiners) {
			if (it.GetComponent<CombineScript> ().stretching) {
				allClear = false;
			}
		}
		return allClear;
	}


	/// <summary>
	/// Shows an ad once per level when plays is a nonzero multiple of 5 and ads are not removed;
	/// loadLevel clears adshown.
	/// </summary>
	private void checkAds()
	{
		if (plays > 0 && plays % 5 == 0 && !PlayerVals.current.NoAds && !adshown) {
			UAH.GetComponent<UnityAdHandler> ().ShowAd ();
			adshown = true;
		}
	}

	/// <summary>
	/// Offers the rating window once when plays is exactly 7 and the player has not rated.
	/// </summary>
	private void checkRate()
	{
		if(plays == 7 && !PlayerVals.current.hasRated && !rateShown)
		{
			RateWindow.SetActive (true);
			rateShown = true;
		}
	}

	/// <summary>
	/// Groups every cube registered in Stretchcubes since the last call under one new combiner at
	/// the first cube's position, then empties the list. Each combiner is one entry that Undo
	/// destroys as a unit.
	/// </summary>
	public void CombineCubes()
	{
		if (Stretchcubes.Count > 0) {
			var firstPos = Stretchcubes [0].transform.position;
			var cloneCombiner = Instantiate (combiner, firstPos, Quaternion.identity);
			foreach (var it in Stretchcubes) {
				var pos = it.transform.position;
				it.transform.position = new Vector3 (pos.x - firstPos.x, pos.y - firstPos.y, pos.z - firstPos.z);
				it.transform.parent = cloneCombiner;
			}
			cloneCombiner.gameObject.SetActive (true);
			Stretchcubes.Clear ();
			combiners.Add (cloneCombiner.gameObject);
		}
	}

	/// <summary>
	/// The ad and rating checks run even while paused; everything else is skipped then.
	/// </summary>
	void Update () {
		checkAds ();
		checkRate ();
		debugInts [1] = currLevel;
		if (!paused) {
			handleCamera ();

			if (cooldown > 0) {
				cooldown -= 90 * Time.deltaTime;
			} else {
				cooldown = 0;
			}

			// A touch's start is kept while the cooldown holds input off, so its release compares
			// against where it began.
			if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Began)
				Tp1 = Input.touches [0].position;

			// Board checks wait until no combiner is stretching.
			animation_complete = checkAnim ();


			if (animation_complete) {
				// With no pending tap, the win/lose test runs every frame and unpauses while the
				// level is still open; touch input is then read unless the tutorial is running.
				if (!clicked && cooldown == 0) {
					getWinCondition(L);
					if (!TutorialBehaviour.tutorialBegin)
						handleAndroidCntrl ();
				}
				// After a tap, the result is judged once, after the cooldown has run out.
				if (clicked && check_win && cooldown == 0) {
					getWinCondition (L);
					check_win = false;
				}
				// Runs on the next frame after a tap, once the cooldown has dropped below 30, and
				// groups that turn's new cubes.
				if (!meshCombined && cooldown < 30) {
					CombineCubes ();
					meshCombined = true;
				}
			}
			// Escape opens the pause panel FP, hides the game panels and pauses.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				FP.gameObject.SetActive (true);
				GameDisplay.SetActive (false);
				UndoDisplay.SetActive (false);
				CreditsWindow.SetActive (false);
				TutorialDisplay.SetActive (false);
				paused = true;
			}
		}
	}




}
