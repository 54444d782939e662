/*
 * Plays one repeating music theme, chosen by the loaded scene's name. Start finds the Database and
 * AudioManager, builds a single-clip SoundEntry for the scene and starts it at MusicVolume. Update
 * polls playback time and calls Play again once the time passes NextClipTime. ChangeVolume and
 * MuteMusic act on the current scene's theme, and the mute choice is stored in the Database.
 * Scenes whose name matches none of the branches get no music and no polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Database;
using BallGame.Engine.Game;

public class MusicController : MonoBehaviour
{
	public float MusicVolume = 0.05f;
	public float BlendTime = 2f;

	/// <summary>
	/// Both are copied from the playing source on each Update; nothing here reads them back.
	/// </summary>
	public float CurrentTrackTime;
	public float CurrentClipLength;

	public AudioManager AudioManager;

	/// <summary>
	/// Playback time at which the theme is started again: the clip's time minus BlendTime, so the
	/// restart begins before the clip ends.
	/// </summary>
	public float NextClipTime;

	private void OnLevelWasLoaded(int level)
	{
		_loadedLevelName = Application.loadedLevelName;

		// The controller outlives the scene: once started, start the new scene's theme too.
		if (AudioManager != null)
		{
			Start();
		}
	}

	private void Start()
	{
		// May be null, in which case MuteMusic always unmutes and stores nothing.
		_db = FindObjectOfType(typeof(Database)) as Database;

		if (AudioManager == null)
		{
			AudioManager = BallGame.Engine.Game.AudioManager.instance;
		}

		_loadedLevelName = Application.loadedLevelName;

		// Without an AudioManager no theme is built, and Update and ChangeVolume do nothing
		// because they check for it first.
		if (AudioManager == null)
		{
			Debug.LogError("No AudioManager in scene, add to scene for music to work");
		}
		// Main menu
		else if (_loadedLevelName == "Application" || _loadedLevelName == "Backup_UI_Scene" || _loadedLevelName == "UI_Scene")
		{
			List<AudioClip> mainClips = new List<AudioClip>();
				mainClips.Add(Resources.Load("Audio/Music/Main Menu") as AudioClip);

			_menuTheme = new SoundEntry(0, mainClips, AudioManager);
			// Example: if ClipTime(0) returns 120 and BlendTime is 2, NextClipTime is 118, so
			// Update restarts the theme two seconds before the end.
			NextClipTime = _menuTheme.ClipTime(0) - BlendTime;
			// The SoundEntry is rebuilt on every Start, so returning to a scene starts its theme
			// from the beginning.
			_menuTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music, MusicVolume);
		}
		// Jungle Theme
		else if (_loadedLevelName == "Stadium Jungle")
		{
			List<AudioClip> jungleClips = new List<AudioClip>();
				jungleClips.Add(Resources.Load("Audio/Music/Jungle Stadium") as AudioClip);

			_jungleTheme = new SoundEntry(0, jungleClips, AudioManager);
			NextClipTime = _jungleTheme.ClipTime(0) - BlendTime;
			_jungleTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music, MusicVolume);
		}
		// Champion
		else if (_loadedLevelName == "Stadium Of Champions")
		{
			List<AudioClip> championClips = new List<AudioClip>();
				championClips.Add(Resources.Load("Audio/Music/Champions Stadium 1") as AudioClip);

			_championsTheme = new SoundEntry(0, championClips, AudioManager);
			NextClipTime = _championsTheme.ClipTime(0) - BlendTime;
			_championsTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music, MusicVolume);
		}
		// Carrier
		else if (_loadedLevelName == "Stadium Carrier")
		{
			List<AudioClip> carrierClips = new List<AudioClip>();
				carrierClips.Add(Resources.Load("Audio/Music/Carrier Stadium") as AudioClip);

			_carrierTheme = new SoundEntry(0, carrierClips, AudioManager);
			NextClipTime = _carrierTheme.ClipTime(0) - BlendTime;
			_carrierTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music, MusicVolume);
		}
		// Temple
		else if (_loadedLevelName == "Stadium Temple")
		{
			List<AudioClip> templeClips = new List<AudioClip>();
				templeClips.Add(Resources.Load("Audio/Music/Temple Stadium") as AudioClip);

			_templeTheme = new SoundEntry(0, templeClips, AudioManager);
			NextClipTime = _templeTheme.ClipTime(0) - BlendTime;
			_templeTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music, MusicVolume);
		}
	}

	public void MuteMusic()
	{
		// Toggles the stored flag, so a muted Database becomes unmuted and the reverse; the new
		// value is then applied to the playing source.
		bool mute = false;

		if(_db != null){
			if(_db.MuteMusic)
			{
				mute = false;
			}else{
				mute = true;
			}
		}

		if(_db != null){
			_db.MuteMusic = mute;
		}

		// Main menu
		if (_loadedLevelName == "Application" || _loadedLevelName == "Backup_UI_Scene" || _loadedLevelName == "UI_Scene")
		{
			// Expects Start to have built this scene's theme and a source to be playing.
			_menuTheme.CurrentlyPlaying.mute = mute;
		}
		// Jungle Theme
		else if (_loadedLevelName == "Stadium Jungle")
		{
			_jungleTheme.CurrentlyPlaying.mute = mute;
		}
		// Champion
		else if (_loadedLevelName == "Stadium Of Champions")
		{
			_championsTheme.CurrentlyPlaying.mute = mute;
		}
		// Carrier
		else if (_loadedLevelName == "Stadium Carrier")
		{
			_carrierTheme.CurrentlyPlaying.mute = mute;
		}
		// Temple
		else if (_loadedLevelName == "Stadium Temple")
		{
			_templeTheme.CurrentlyPlaying.mute = mute;
		}
	}

	public void ChangeVolume(float volume)
	{
		if (AudioManager != null)
		{
			// The new volume is stored at once, whichever branch follows.
			MusicVolume = volume;

			// Main menu
			if (_loadedLevelName == "Application" || _loadedLevelName == "Backup_UI_Scene" || _loadedLevelName == "UI_Scene")
			{
				// Before NextClipTime the playing source is changed directly. At or after it the
				// theme may be blending into its restart, so DelayedChange waits for the blend to
				// finish.
				if (_menuTheme.CurrentlyPlaying != null
				    && _menuTheme.CurrentlyPlaying.time < NextClipTime)
				{
					_menuTheme.CurrentlyPlaying.volume = volume;
				}
				else
				{
					StartCoroutine(DelayedChange(_menuTheme, MusicVolume));
				}
			}
			// Jungle Theme
			else if (_loadedLevelName == "Stadium Jungle")
			{
				if (_jungleTheme.CurrentlyPlaying != null
				    && _jungleTheme.CurrentlyPlaying.time < NextClipTime)
				{
					_jungleTheme.CurrentlyPlaying.volume = volume;
				}
				else
				{
					StartCoroutine(DelayedChange(_jungleTheme, MusicVolume));
				}
			}
			// Champion
			else if (_loadedLevelName == "Stadium Of Champions")
			{
				if (_championsTheme.CurrentlyPlaying != null
				    && _championsTheme.CurrentlyPlaying.time < NextClipTime)
				{
					_championsTheme.CurrentlyPlaying.volume = volume;
				}
				else
				{
					StartCoroutine(DelayedChange(_championsTheme, MusicVolume));
				}
			}
			// Carrier
			else if (_loadedLevelName == "Stadium Carrier")
			{
				if (_carrierTheme.CurrentlyPlaying != null
				    && _carrierTheme.CurrentlyPlaying.time < NextClipTime)
				{
					_carrierTheme.CurrentlyPlaying.volume = volume;
				}
				else
				{
					StartCoroutine(DelayedChange(_carrierTheme, MusicVolume));
				}
			}
			// Temple
			else if (_loadedLevelName == "Stadium Temple")
			{
				if (_templeTheme.CurrentlyPlaying != null
				    && _templeTheme.CurrentlyPlaying.time < NextClipTime)
				{
					_templeTheme.CurrentlyPlaying.volume = volume;
				}
				else
				{
					StartCoroutine(DelayedChange(_templeTheme, MusicVolume));
				}
			}
		}
	}

	/// <summary>
	/// Polls once per frame until IsMusicBlending reports false, then applies the volume to
	/// whichever source is current at that point.
	/// </summary>
	private IEnumerator DelayedChange(SoundEntry sound, float volume)
	{
		// Yield until the next song is current
		while (sound.IsMusicBlending())
		{
			yield return new WaitForEndOfFrame();
		}

		// Change and save the volume
		sound.CurrentlyPlaying.volume = volume;
		MusicVolume = volume;
	}

	private void Update()
	{
		if (AudioManager != null)
		{
			// Main menu
			if (_loadedLevelName == "Application" || _loadedLevelName == "Backup_UI_Scene" || _loadedLevelName == "UI_Scene")
			{
				if (_menuTheme.CurrentlyPlaying != null)
				{
					CurrentTrackTime = _menuTheme.CurrentlyPlaying.time;
					CurrentClipLength = _menuTheme.CurrentlyPlaying.clip.length;
				}

				// This relies on CurrentlyPlaying then pointing at a source whose time is below
				// the recomputed NextClipTime; otherwise Play would be called again on every
				// frame.
				if (_menuTheme.CurrentlyPlaying != null && _menuTheme.CurrentlyPlaying.time > NextClipTime)
				{
					_menuTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music);
					NextClipTime = _menuTheme.ClipTime(0) - BlendTime;
				}
			}
			// Jungle Theme
			else if (_loadedLevelName == "Stadium Jungle")
			{
				if (_jungleTheme.CurrentlyPlaying != null)
				{
					CurrentTrackTime = _jungleTheme.CurrentlyPlaying.time;
					CurrentClipLength = _jungleTheme.CurrentlyPlaying.clip.length;
				}

				if (_jungleTheme.CurrentlyPlaying != null && _jungleTheme.CurrentlyPlaying.time > NextClipTime)
				{
					_jungleTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music);
					NextClipTime = _jungleTheme.ClipTime(0) - BlendTime;
				}
			}
			// Champion
			else if (_loadedLevelName == "Stadium Of Champions")
			{
				if (_championsTheme.CurrentlyPlaying != null)
				{
					CurrentTrackTime = _championsTheme.CurrentlyPlaying.time;
					CurrentClipLength = _championsTheme.CurrentlyPlaying.clip.length;
				}

				if (_championsTheme.CurrentlyPlaying != null && _championsTheme.CurrentlyPlaying.time > NextClipTime)
				{
					_championsTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music);
					NextClipTime = _championsTheme.ClipTime(0) - BlendTime;
				}
			}
			// Carrier
			else if (_loadedLevelName == "Stadium Carrier")
			{
				if (_carrierTheme.CurrentlyPlaying != null)
				{
					CurrentTrackTime = _carrierTheme.CurrentlyPlaying.time;
					CurrentClipLength = _carrierTheme.CurrentlyPlaying.clip.length;
				}

				if (_carrierTheme.CurrentlyPlaying != null && _carrierTheme.CurrentlyPlaying.time > NextClipTime)
				{
					_carrierTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music);
					NextClipTime = _carrierTheme.ClipTime(0) - BlendTime;
				}
			}
			// Temple
			else if (_loadedLevelName == "Stadium Temple")
			{
				if (_templeTheme.CurrentlyPlaying != null)
				{
					CurrentTrackTime = _templeTheme.CurrentlyPlaying.time;
					CurrentClipLength = _templeTheme.CurrentlyPlaying.clip.length;
				}

				if (_templeTheme.CurrentlyPlaying != null && _templeTheme.CurrentlyPlaying.time > NextClipTime)
				{
					_templeTheme.Play(BallGame.Engine.Game.Enum.AudioGroup.Music);
					NextClipTime = _templeTheme.ClipTime(0) - BlendTime;
				}
			}
		}
	}

	// Main menu theme
	private SoundEntry _menuTheme;
	// Jungle theme
	private SoundEntry _jungleTheme;
	// Champions theme
	private SoundEntry _championsTheme;
	// Carrier theme
	private SoundEntry _carrierTheme;
	// Temple theme
	private SoundEntry _templeTheme;

	/// <summary>
	/// Looked up in Start; it holds the persisted mute flag.
	/// </summary>
	private Database _db;

	/// <summary>
	/// Set in Start and OnLevelWasLoaded, and used by every method to select the scene's branch.
	/// </summary>
	private string _loadedLevelName;
}
