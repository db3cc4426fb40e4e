using UnityEngine;

/// <summary>
/// Manager that takes care of player progression.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
    #region varibles

    private static ProgressionManager singleton;
    public static ProgressionManager Singleton { get { return singleton; } }

    /// <summary>
    /// The base amount of points a player needs to reach the next level.
    /// </summary>
    [Tooltip("The base amount of points a player needs to reach the next level.")]
    [SerializeField]
    private int initialPointsToNextLevel;

    /// <summary>
    /// The amount that adds to the initial amount each level.
    /// Initial + (IncreasePerLevel *(playerLevel - 1))
    /// </summary>
    [Tooltip("The amount that adds to the initial amount each level.")]
    [SerializeField]
    private int pointsToNextLevelIncrease;

    /// <summary>
    /// The factor with that score will be converted to points.
    /// </summary>
    [Tooltip("The factor with that score will be converted to points.")]
    public float scorePointFactor;
    #endregion

    private void Awake() {
        if (singleton != null) {
            Destroy(this.gameObject);
        }
        else {
            singleton = this;
        }
    }

    /// <summary>
    /// Holds the player's current level and the amount of point she has already collected for the next level.
    /// Serializable for easy Save/Load.
    /// </summary>
    [System.Serializable]
    public class Progress
    {
        public int points = 0;
        public int level = 1;

		/// <summary>
		/// Gets the progress to the next level .
		/// </summary>
		/// <value>Progress between 0 and 1.</value>
		public float MilestoneProgress
		{
			get
			{
				// Needed points rise linearly: initial 100, increase 50, level 3 needs 100 + 50·2
				// = 200.
				return points / (float) (Singleton.initialPointsToNextLevel + Singleton.pointsToNextLevelIncrease * (level - 1));
			}
		}

        /// <summary>
        /// Updates the progression, checks for level up.
        /// Note: Level up circles till there is place for points on the next level.
        /// </summary>
        /// <param name="pointsToAdd">Amount of points to add.</param>
        public void UpdateProgression(int pointsToAdd) {
            // Score is scaled and rounded; factor 0.1 on 1234 adds 123 points.
            points += Mathf.RoundToInt(pointsToAdd*Singleton.scorePointFactor);
            CheckForLevelUp();
        }
        
        /// <summary>
        /// Checks for level up to the next level.
        /// And levels up if enough points are there. 
        /// </summary>
        private void CheckForLevelUp() {
            // Recursion lets one large gain pass several levels; leftover points stay below the
            // next need. A need of zero or less would recurse without end.
            if (points >= Singleton.initialPointsToNextLevel + Singleton.pointsToNextLevelIncrease * (level - 1)) {
                LevelUp();
                CheckForLevelUp();
            }
        }
        
        /// <summary>
        /// Levels up.
        /// Removes the points needed for the next level.
        /// Adds +1 to the level counter.
        /// </summary>
        private void LevelUp() {
            // Overflow carries over: 250 points at need 200 leaves 50 and level + 1.
            points -= Singleton.initialPointsToNextLevel + Singleton.pointsToNextLevelIncrease * (level - 1);
            level += 1;
        }
    }
}
