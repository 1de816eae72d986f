using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using Settings;


namespace Hints
{
	/// <summary>
	/// Controling displaing of LevelHints
	/// there can be more than one hint per level, so there is need to store them in queue
	/// when one Hint starts to animate, other hint starts it animation after first one finish
	/// </summary>
	public class HintsManager : MonoBehaviour
	{
		public HintsBorderVariant defaultBorder;
		public HintIDBorderVariant[] customBorders;

		[HideInInspector]
		public bool areHintsLoaded;//are loaded with loader loaded found when project is build
		
		/// <summary>
		/// indicator that any hints is diaplaying
		/// </summary>
		[HideInInspector]
		public bool showHintIsRunning;
		
		/// <summary>
		/// indicator if max hint border is open
		/// </summary>
		[HideInInspector]
		public bool hintBorderOpened;

		[HideInInspector]
		/// <summary>
		/// list of hints in current manage list
		/// read from Asset file with Hints - automaticly
		/// reload when new level load
		/// </summary>
		public List<LevelHint.StepHint> levelHints = new List<LevelHint.StepHint>();
		//queue of step hints waiting to be displayed
		private Queue<LevelHint.StepHint> hintsQueue = new Queue<LevelHint.StepHint>();
		//queue of hints in the currently displayed step
		private Queue<LevelHint.Hint> sequenceHintsQueue = new Queue<LevelHint.Hint>();

		private LevelHintAsset hintAsset;
		//game start hint is displaying after game start
		private bool isGameStartedHint; //show hint after game start
		/// <summary>
		/// Reserved ids, so trigger hint numbers should not use -2 or -1.
		/// </summary>
		private int levelLoadedHintID = -2;// hint id shown when level is loaded
		private int gameStartedHintID = -1; //hint id shown when game starts

		private HintsBorderVariant activeBorder;

		#region Singleton
		private static HintsManager instance;
		/// <summary>
		/// Found with FindObjectOfType on first access and cached; null if no HintsManager is in
		/// the scene.
		/// </summary>
		public static HintsManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(HintsManager)) as HintsManager;
				}
				return instance;
			}
		}
		#endregion
		
		private void OnDestroy()
		{
			if (GameManager.Instance != null)
			{
				GameManager.Instance.LevelLoaded -= GameManager_Instance_LevelLoaded;
				GameManager.Instance.GameStarted -= GameManager_Instance_GameStarted;
			}
		}

		private void Awake()
		{
			areHintsLoaded = false;
			audioSource = GetComponent<AudioSource>();
			activeBorder = defaultBorder;
			// Loads in Awake from the current game mode, so GameSettings must already hold the
			// level settings.
			LoadHints();
			SetSound();
		}
		
		private void Start()
		{
			// The handlers rely on activeBorder, which Awake sets.
			GameManager.Instance.LevelLoaded += GameManager_Instance_LevelLoaded;
			GameManager.Instance.GameStarted += GameManager_Instance_GameStarted;
		}

		void GameManager_Instance_GameStarted()
		{
		    if (isGameStartedHint)
			{
				ShowHint(gameStartedHintID);
			}
		}

		/// <summary>
		/// Splits the level name into asset name and step. "level01" parses as a number and gives
		/// step 0; "level01a" gives step 1 ('a' is 97) and name "level01". The suffix is read at
		/// index 7, so the number must have two digits.
		/// </summary>
		private void GetLevelParams(out string levelName, out int stepNumber)
		{
			levelName = GameSettings.Instance.levelSettings.LevelName;
			int number = 0;
			bool isStepNumber = int.TryParse(levelName.Replace("level", string.Empty), out number);
			if (isStepNumber == true)
			{
				stepNumber = 0;
			}
			else 
			{
				char symbol = char.Parse(levelName.Substring(7));
				stepNumber = (symbol-96); // starts at: 'a'=97
				levelName = levelName.Remove(7);
			}
		}

		private void LoadHints()
		{
			string gameMode = GameSettings.Instance.levelSettings.GameMode.ToString();
			// Resolved under a Resources folder; one asset per game mode.
			string name = "LevelHints/Assets/" + gameMode + "_Hints";
			hintAsset = Resources.Load(name) as LevelHintAsset;
			if (hintAsset == null)
			{
				Debug.LogWarning("No level hints for current game mode!");
				return;
			}

			areHintsLoaded = true;
		}

		private void GameManager_Instance_LevelLoaded()
		{
			// A hint from the previous level may still be typing; it is stopped before the lists
			// are rebuilt.
			ForceStopHint();
			isGameStartedHint = false;//set default hint value
			activeBorder.skipPart = false;
			activeBorder.skipAll = false;
		    levelHints.Clear ();
			hintsQueue.Clear();
			
			string levelName;
			int stepNumber;
			GetLevelParams(out levelName, out stepNumber);
			
			LevelHint hints = hintAsset != null ? hintAsset.levelHints.Find(x => x.levelName == levelName) : null;
			if (hints == null)
			{
				Debug.LogError("No hints defined for this level");
				return;
			}

			// Only steps for this suffix are kept. The level-load hint starts at once, and the
			// game-start hint waits for GameStarted.
			for (int i = 0; i < hints.stepHints.Count; ++i)
			{
				//try to get hints for current step
				if (hints.stepHints[i].step_number == stepNumber)
				{
					levelHints.Add(hints.stepHints[i]);
					if (hints.stepHints[i].hint_id == levelLoadedHintID)
					{
						ShowHint(levelLoadedHintID);
					}
					if (hints.stepHints[i].hint_id == gameStartedHintID)
					{
						isGameStartedHint = true;
					}
				}
			}
		}

		/// <summary>
		/// The first custom border with a matching id wins; any other id uses defaultBorder.
		/// </summary>
		private void SetHintBorderForID(int id)
		{
			for (int i = 0; i < customBorders.Length; i++)
			{
				if (customBorders[i].hintID == id)
				{
					SetHintBorderVariant(customBorders[i].border);
					return;
				}
			}

			SetHintBorderVariant(defaultBorder);
		}

		/// <summary>
		/// Switching closes the outgoing border instantly and resets skip flags on both.
		/// hintBorderOpened is cleared so the new border opens for the next line.
		/// </summary>
		private void SetHintBorderVariant(HintsBorderVariant targetBorder)
		{
			if (targetBorder == activeBorder)
			{
				return;
			}

			if (activeBorder != null)
			{
				activeBorder.skipPart = false;
				activeBorder.skipAll = false;
				activeBorder.CloseBorder(true);
			}

			activeBorder = targetBorder;
			if (activeBorder != null)
			{
				activeBorder.skipPart = false;
				activeBorder.skipAll = false;
				activeBorder.CloseBorder(true);
				maxNumOfLettersInLine = activeBorder.maxNumberOfLeters;
			}

			hintBorderOpened = false;
		}

		/// <summary>
		/// Closes with animation, unlike ForceStopHint. StopCoroutine with a name only stops
		/// coroutines started by that name, so these coroutines must be started with strings.
		/// </summary>
		private void SkipAll(bool all = false)
		{
			showHintIsRunning = false;
			hintBorderOpened = false;
			activeBorder.CloseBorder(false);
			StopCoroutine("TypingAnim");
			_typingAnimIsRunning = false;
			StopCoroutine("ShowHintCor");
		}

		/// <summary>
		/// Show every of level hints in queue nad play every step hint in queue
		/// </summary>
		/// <param name="num">Number of level hint to display </param>
		public void ShowHint(int num)
		{
			// Steps queue behind any running hint. If no step has this id, Find returns a default
			// StepHint with a null sequence, which EnqueueList ignores, so nothing is shown.
			LevelHint.StepHint stepHints = levelHints.Find(x => x.hint_id == num);
			hintsQueue.Enqueue(stepHints);

			//start displaying hints if not any hint is displaying
			if(showHintIsRunning != true)
				StartCoroutine("ShowHintCor");
		}

		/// <summary>
		/// Plays one step. Each line selects its icon, plays a sound, opens the border once, types
		/// the text and pauses 1 s unless skipped. The border closes after the last line, then the
		/// next queued step starts.
		/// </summary>
		private IEnumerator ShowHintCor()
		{
			showHintIsRunning = true;
			activeBorder.skipPart = false;
			activeBorder.skipAll = false;
			activeBorder.borderText.text = string.Empty;
			activeBorder.borderText.Commit();
			if (hintsQueue.Count > 0)
			{
				LevelHint.StepHint stepHint = hintsQueue.Dequeue();
				SetHintBorderForID(stepHint.hint_id);
				// Replaces any lines left over from a step that was cut short.
				EnqueueList(ref sequenceHintsQueue, stepHint.hintsSequence, true);
			}
			while (sequenceHintsQueue.Count > 0)
			{
				LevelHint.Hint hint = sequenceHintsQueue.Dequeue();
				activeBorder.SelectIcon(hint.hintType, hint.side);
				PlaySound();
				if (hintBorderOpened != true)
				{
					activeBorder.OpenBorder(false);
					// Waits for the open animation so typing starts on a fully shown border.
					while (activeBorder.border.IsPlaying == true)
					{
						yield return new WaitForEndOfFrame();
					}
					hintBorderOpened = true;
				}
				AnimationText_Typing(hint.text, maxNumOfLettersInLine, activeBorder.borderText, 1);
				while (_typingAnimIsRunning == true)
				{
					yield return new WaitForEndOfFrame();
					// skipPart cuts the typing short. The flag is consumed below, so the 1 s pause
					// is skipped too.
					if (activeBorder.skipPart == true)
					{
						StopCoroutine("TypingAnim");
						_typingAnimIsRunning = false;
					}

					// skipAll closes the border and ends this coroutine as well.
					if (activeBorder.skipAll == true)
					{
						SkipAll(false);
					}
				}

				if (activeBorder.skipPart == true)
				{
					activeBorder.skipPart = false;
				}
				else
				{
					yield return new WaitForSeconds(1.0f);
				}
			}
			if (hintBorderOpened == true)
			{
				activeBorder.CloseBorder(false);
				while (activeBorder.border.IsPlaying == true)
				{
					yield return new WaitForEndOfFrame();
				}
				hintBorderOpened = false;
				showHintIsRunning = false;
				// The next queued step starts only after the close animation finishes.
				if (hintsQueue.Count > 0)
				{
					StartCoroutine("ShowHintCor");
				}
			}
			else
			{
				showHintIsRunning = false;
			}
		}

		/// <summary>
		/// A null queue or list does nothing; clearQueue drops leftover items first.
		/// </summary>
		private void EnqueueList<T>(ref Queue<T> queue, List<T> hints, bool clearQueue = false)
		{
			if (queue == null || hints == null)
			{
				return;
			}

			if (clearQueue == true)
			{
				if (queue.Count > 0)
				{
					queue.Clear();
				}
			}

			for (int i = 0; i < hints.Count; ++i)
			{
				queue.Enqueue(hints[i]);
			}
		}

		/// <summary>
		/// Closes instantly, for use when a level loads.
		/// </summary>
		private void ForceStopHint()
		{
			showHintIsRunning = false;
			hintBorderOpened = false;
			activeBorder.CloseBorder(true);
			StopCoroutine("TypingAnim");
			_typingAnimIsRunning = false;
			StopCoroutine("ShowHintCor");
		}

		#region TYPING_TEXT
		public bool skipTextBox;
		private bool _typingAnimIsRunning;
		private string _typingAnimText;
		private string _typingAnim_tx;
		private int _typingAnim_numOfLettersInLine;
		private exSpriteFont _spriteToTypingAnim;
		/// <summary>
		/// Starting width in letters; replaced by the active border's maxNumberOfLeters.
		/// </summary>
		private int maxNumOfLettersInLine = 36;
		/// <summary>
		/// The typing speed
		/// </summary>
		private float typingSpeed;
		
		/// <summary>
		/// It presents typing animation
		/// </summary>
		/// <returns>The anim.</returns>
		private IEnumerator TypingAnim()
		{
			// Reveals one letter of _typingAnimText every typingSpeed seconds and ends when the
			// index reaches the text length.
			_typingAnimIsRunning = true;
			_typingAnim_tx = string.Empty;
			_typingAnim_numOfLettersInLine = 0;
			skipTextBox = false;
			int i = 0;
			while (_typingAnimIsRunning)
			{
				try
				{
					_spriteToTypingAnim.text = TypingAnimF(i, _typingAnimText);
					_spriteToTypingAnim.Commit();
				}
				catch
				{
					Debug.Log("***** exSpriteFont ERROR *****");
				}
			
				// Once skipTextBox is set the loop stops yielding, so the rest of the text appears
				// within the same frame.
				if (skipTextBox == false)
					yield return new WaitForSeconds(typingSpeed);
			
				i++;
			
				if (i >= _typingAnimText.Length)
				{
					_typingAnimIsRunning = false;
				}
			}

			// After such a skip the text stays for up to 2 s real time, or until skipTextBox is
			// set again.
			if (skipTextBox == true)
			{
				skipTextBox = false;
				float skipTime = Time.realtimeSinceStartup;
				while (skipTextBox == false && Time.realtimeSinceStartup - skipTime < 2.0f)
				{
					yield return new WaitForSeconds(0.1f);
				}
			}

			skipTextBox = false;
			_typingAnimIsRunning = false;
		}

		/// <summary>
		/// This function uses to animate text to screen
		/// </summary>
		/// <param name="textToType">Text to type to Screen</param>
		/// <param name="maxNumberOfLettersInLine">Max number of letters in line</param>
		/// <param name="spriteToShowText">GUIText to show animated text</param>
		/// <param name="typingAnimSpeed">How quickly letters are tipyng</param>
		
		public void AnimationText_Typing(string textToType, int maxNumberOfLettersInLine, exSpriteFont spriteToShowText, float typingAnimSpeed = 1.0f)
		{

			// A call while typing is running is ignored.
			if (_typingAnimIsRunning == false)
			{
				textToType = textToType.ToUpper();
				try
				{
					_spriteToTypingAnim = spriteToShowText;
				}
				catch
				{
					Debug.Log("***** exSpriteFont ERROR *****");
				}

				// A speed of 1 gives 0.05 s per letter, so a 36-letter line takes about 1.8 s.
				typingSpeed = typingAnimSpeed / 20.0f;
				_typingAnimText = textToType;
				maxNumOfLettersInLine = maxNumberOfLettersInLine;
				StartCoroutine("TypingAnim");
			}
		}

		/// <summary>
		/// used by AnimationText_Typing
		/// </summary>
		private string TypingAnimF(int i, string textToType)
		{

			// Appends letter i and returns the text with a trailing "_" cursor. At a space it
			// measures the next word, and if that word would reach the line limit the space
			// becomes a newline.
			string _typingAnim_str = string.Empty;

			if (i < textToType.Length)
			{
				_typingAnim_str = textToType[i].ToString();
			}

			if (_typingAnim_numOfLettersInLine >= maxNumOfLettersInLine && _typingAnim_str == " ")
			{
				_typingAnim_numOfLettersInLine = 0;
				_typingAnim_tx = _typingAnim_tx + "\n";
			}
			else if (_typingAnim_str == " ")
			{

				string nextLetter = string.Empty;
				int nextIndex = i;
				int nextWordLength = 0;

				while (nextLetter != " ")
				{
					nextIndex++;
					if (textToType.Length == nextIndex)
					{
						nextLetter = " ";
					}
					else
					{
						nextLetter = textToType[nextIndex].ToString();
					}

					nextWordLength++;
				}

				// E.g. limit 36, 30 letters on the line, next word "PARKING": the count is 8 (7
				// letters plus the closing space), 38 >= 36, so a newline. A word longer than the
				// limit is never split.
				if (nextWordLength + _typingAnim_numOfLettersInLine >= maxNumOfLettersInLine)
				{
					_typingAnim_numOfLettersInLine = 0;
					_typingAnim_tx = _typingAnim_tx + "\n";
				}
				else
				{
					_typingAnim_numOfLettersInLine++;
					_typingAnim_tx = _typingAnim_tx + _typingAnim_str;
				}
			}
			else
			{
				_typingAnim_numOfLettersInLine++;
				_typingAnim_tx = _typingAnim_tx + _typingAnim_str;
			}

			return _typingAnim_tx + "_";
		}

		#endregion

		#region SOUNDS
		/// <summary>
		/// Play random from sounds table
		/// </summary>
		public AudioClip[] sounds;
		private AudioSource audioSource;

		private void PlaySound()
		{
			if (audioSource != null)
			{
				// Plays the clip chosen earlier, then picks the next one.
				audioSource.Play();
				SetSound();
			}
			else
			{
				Debug.LogWarning("No audio source for LEVEL HINTS!");
			}
		}

		private void SetSound()
		{
			if (audioSource == null)
			{
				return;
			}

			// The clip is not swapped while it plays; WaitAndSetSound retries after playback stops.
			if (audioSource.isPlaying)
			{
				//if music is playing set new one after
				StartCoroutine("WaitAndSetSound");
			}
			else if (sounds.Length > 0)
			{
				// Random.Range with ints excludes the upper bound, so every index is valid.
				audioSource.clip = sounds[Random.Range(0, sounds.Length)];
			}
		}

		private IEnumerator WaitAndSetSound()
		{
			while (audioSource.isPlaying)
			{
				yield return new WaitForFixedUpdate();
			}

			SetSound();
		}
		#endregion


		/// <summary>
		/// Maps a hint id to a border other than defaultBorder.
		/// </summary>
		[System.Serializable]
		public struct HintIDBorderVariant
		{
			public int hintID;
			public HintsBorderVariant border;
		}
	}
}
