using System.Collections.Generic;

namespace Hints
{
	/// <summary>
	/// Single hint displayed by Level Designer in Game
	/// Hint can have one or more steps
	/// when hint has more steps, after finish one step game will automaticly display next
	/// </summary>
	[System.Serializable]
	public class LevelHint
	{
		/// <summary>
		/// Matched against the level name with its letter suffix removed, e.g. "level01" for
		/// "level01a".
		/// </summary>
		public string levelName;
		public List<StepHint> stepHints = new List<StepHint>(); //there can be more HINTS divided by STEPS

		public LevelHint()
		{
			levelName = "level00";
		}


        [System.Serializable]
		public struct Hint
		{
			public string text;
			public HintType hintType;
			public Side side;
		}

		public enum HintType
		{
			None,
			Icon_Info,
			Icon_Phone,
			Icon_Stop,
			Icon_Warning,
			Icon_Emergency,
			Icon_Hint,
			Ghost_Hint,
			Ghost_Race,
			Detective,
			Criminal,
			VIP,
			Female,
			Doctor,
			Henchmen,
			Mechanic
		}

		public enum Side
		{
			Left,
			Right
		}

		[System.Serializable]
		public struct StepHint
		{
			/// <summary>
			/// 0 for a plain level name, 1 for suffix 'a', 2 for 'b', and so on.
			/// </summary>
			public int step_number;
			/// <summary>
			/// -2 opens when the level loads and -1 when the game starts; other ids are shown
			/// through ShowHint, e.g. by triggers.
			/// </summary>
			public int hint_id;
			public List<Hint> hintsSequence;
		}
	}
}
