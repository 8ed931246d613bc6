using UnityEngine;

[System.Serializable]
public class EnemyPoint  {
			//the points on the screen where bullet can fire and easist aiming
			 public Transform StartPose;
			//Type of enemy
			 public int EnemyType;
			//the aim point, how far gun will move after the click in this position to make in focus
			 public float TargetFOV = 30.0f;
			//how far enemy position will move after the click in this position 
			 public float AimPositionOffset = 1.0f;
}

/// <summary>
/// One wave: every enemy spawns at once through StartGame.
/// </summary>
[System.Serializable]
public class Wave  {
		//In each wave fix number of enemies, some are based on the start ponint on the given start transform
		// while some has to generte at the time
		public EnemyPoint[] AllEnemies;
}

public class LevelDesign : MonoBehaviour 
{
		LevelController LevelControls;
		PlayerShootController Player;

		public bool Test;
		public int MissionNumber;
		public int LevelNumber;

		public int Cash;
		public int Gold;
		public int Xp;

		public DesignOfLevel[] LevelSettings;

		[System.Serializable]
		public class DesignOfLevel
		{
				public string Objective = "Objective for this level";
				public int StartPoint;
				public int maxCheckpoints = 1;
				public bool Scenerio;
				public int indexOfScene;
		}

		public int getCurrentCash ()
		{
				return Cash;
		}

		public int getCurrentGold ()
		{
				return Gold;
		}

		public int getCurrentXp ()
		{
				return Xp;
		}

		public bool getLevelScenerio ()
		{
				return LevelSettings [LevelNumber].Scenerio;
		}

		public int getScenerioIndex ()
		{
				return LevelSettings [LevelNumber].indexOfScene;
		}

		/// <summary>
		/// Outside test mode the stored level is 1-based and LevelSettings is 0-based, hence the
		/// minus one.
		/// </summary>
		void Start ()
		{
				if (!Test)
				{
					//LevelSetup from the player data
					LevelNumber = PlayerPrefs.GetInt ("GlasgowPrimary_Level") - 1;
				}

				MissionNumber = 0;
				LevelControls = FindObjectOfType<LevelController> ();
				Player = FindObjectOfType<PlayerShootController> ();

//Setting Up the Check point in the Player Controlled class 
				Player.PlayerController.setCurrentPoint (LevelSettings [LevelNumber].StartPoint);

//setting max game point to the LevelController to it will get the main point for the starting of game like simple tutorial of hitting a things etc
				LevelControls.setGamePoints (LevelSettings [LevelNumber].StartPoint, LevelSettings [LevelNumber].maxCheckpoints);
		}

		void Update ()
		{

		}
}
