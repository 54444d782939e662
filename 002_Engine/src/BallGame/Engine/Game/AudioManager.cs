/*
 * Plays sound clips through four PoolManager spawn pools, one for each AudioGroup: effects,
 * commentator, ambience and music. The first Play of a clip creates a source object named after
 * the clip, which becomes that clip's pool prefab. Each Play then spawns an instance, places it,
 * sets clip, volume, pitch and mute, and starts it. Full effect and commentator pools evict their
 * oldest instance, while a full ambience or music pool starts the new clip silent and Update
 * cross-fades it against an older one. Mute flags are read from, and written back to, the Database
 * found in Awake.
 */
using System.Collections.Generic;

using UnityEngine;

using BallGame.Engine.Game.Enum;

namespace BallGame.Engine.Game
{
    public class AudioManager : MonoBehaviour
    {
	    /// <summary>
	    /// Set in Awake to the AudioManager that woke last, so other code can reach it without
	    /// holding a reference.
	    /// </summary>
	    public static AudioManager instance;

        private BallGame.Engine.Database.Database _db;

        /// <summary>
        /// Source objects made by CreateSource, one for each clip name, used as pool prefabs and
        /// searched by name.
        /// </summary>
        private List<Transform> _audioEffects = new List<Transform>();
        private List<Transform> _audioCommentator = new List<Transform>();

        private string _effectsPoolName = "Sound";
        private string _commentatorsPoolName = "Commentator";
        private string _ambiencesPoolName = "Ambience";
        private string _musicsPoolName = "Music";

        /// <summary>
        /// Caps on live instances in each pool, compared with the spawned count before spawning.
        /// With 6 effects playing, a seventh despawns the first. For ambience and music, reaching
        /// the cap starts a cross-fade instead.
        /// </summary>
        public float MaxEffectClips     = 6.0f;
        public float MaxCommentatorClips = 1.0f;
        public float MaxAmbienceClips   = 2.0f;
        public float MaxMusicClips      = 1.0f;

        private SpawnPool _effectPool;
        private SpawnPool _commentatorPool;
        private SpawnPool _ambiencePool;
        private SpawnPool _musicPool;

        /// <summary>
        /// The source being faded out and the source being faded in by Update; a fade runs only
        /// while both are set.
        /// </summary>
        private AudioSource _fadeClipOld;
        private AudioSource _fadeClipNew;

        /// <summary>
        /// The volume the new source fades up to, copied from the old source when the fade starts.
        /// </summary>
        private float _previousVolume;
        /// <summary>
        /// The previous music instance, despawned once its fade-out has finished, or when more music
        /// is played before then.
        /// </summary>
        private Transform _queuedMusicDespawn;

        private bool _muteFxSound;
        /// <summary>
        /// Set by Play when a cross-fade starts and cleared by Update when it ends.
        /// </summary>
        public bool DoFade;

        public AudioManager()
        {
            
        }

        public void MuteFx()
        {
            // Toggles effect muting. The new value is the opposite of the stored MuteFx flag, or
            // false when there is no Database.
            bool muteValue = false;

            if (_db != null)
            {
                if (_db.MuteFx)
                {
                    muteValue = false;
                }
                else
                {
                    muteValue = true;
                }
            }

            // Only effect instances spawned right now are changed; later ones pick up the flag in
            // Play.
            foreach (Transform _transform in _effectPool._spawned)
            {
                _transform.gameObject.GetComponent<AudioSource>().mute = muteValue;
            }

            // Writing the flag back makes the next call flip it again.
            if (_db != null)
            {
                _db.MuteFx = muteValue;
            }
        }

        public void Awake()
        {
            instance = this;

            // Each pool is created only if no pool with that name exists yet; else the existing one
            // is used.
            if (!PoolManager.Pools.ContainsKey(_effectsPoolName))
	        {
                _effectPool = PoolManager.Pools.Create(_effectsPoolName, gameObject);
            }
            else
            {
                _effectPool = PoolManager.Pools[_effectsPoolName];
            }

            if (!PoolManager.Pools.ContainsKey(_commentatorsPoolName))
            {
                _commentatorPool = PoolManager.Pools.Create(_commentatorsPoolName, gameObject);
            }
            else
            {
                _commentatorPool = PoolManager.Pools[_commentatorsPoolName];
            }

            if (!PoolManager.Pools.ContainsKey(_ambiencesPoolName))
            {
                _ambiencePool = PoolManager.Pools.Create(_ambiencesPoolName, gameObject);
            }
            else
            {
                _ambiencePool = PoolManager.Pools[_ambiencesPoolName];
            }

            if (!PoolManager.Pools.ContainsKey(_musicsPoolName))
            {
                _musicPool = PoolManager.Pools.Create(_musicsPoolName, gameObject);
            }
            else
            {
                _musicPool = PoolManager.Pools[_musicsPoolName];
            }


            // The Database may be absent, and every later use of _db checks for null.
            _db = FindObjectOfType(typeof(BallGame.Engine.Database.Database)) as BallGame.Engine.Database.Database;
        }

        public void Update()
        {
            // The cross-fade moves by fixed steps per frame, not per second. Starting from volume
            // 1, the old source loses 0.0025 a frame and reaches 0 after 400 frames. The new
            // source gains 0.0005 a frame and reaches 1 after 2000 frames.
            if(!DoFade) { return; }

            if(_fadeClipOld == null || _fadeClipNew == null) { return; }

            if(_fadeClipOld.volume > 0.0f)
            {
                _fadeClipOld.volume -= 0.0025f;
            }

            if(_fadeClipNew.volume < _previousVolume)
            {
                _fadeClipNew.volume += 0.0005f;
            }

            // The fade ends only when both sides have arrived. A replaced music instance is
            // despawned here, while a replaced ambience instance is left to its timed despawn.
            if(_fadeClipOld.volume <= 0.0f && _fadeClipNew.volume >= _previousVolume)
            {
                DoFade = false;

                if(_queuedMusicDespawn != null)
                {
                    _musicPool.Despawn(_queuedMusicDespawn);
                    _queuedMusicDespawn = null;
                }

                _fadeClipOld = null;
                _fadeClipNew = null;

                return;
            }
        }

	    public void ChangeVolume(float volume)
	    {
	        // Sets the global listener volume, which scales every group at once, unlike the
	        // per-source volume passed to Play.
	        AudioListener.volume = volume;
		}
		
		/// <summary>
		/// Full volume and normal pitch, attached to the emitter.
		/// </summary>
		public AudioSource Play(AudioClip clip, Transform emitter, AudioGroup audioType)
        {
            return Play(clip, emitter, 1f, 1f, audioType);
        }
	
		public AudioSource Play(AudioClip clip, Transform emitter, float volume, AudioGroup audioType)
        {		
            return Play(clip, emitter, volume, 1f, audioType);
        }
		
		/// <summary>
		/// Parents the spawned source to the emitter so the sound follows it; emitter must not be
		/// null.
		/// </summary>
		public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch, AudioGroup audioType)
        {
			// Sources are keyed by clip name, so two clips with the same name share one source and
			// one prefab pool.
			if(!CheckForSource(clip.name)) { CreateSource(clip.name, audioType); }

            AudioSource aSource;
            Transform t = null;

            switch(audioType)
            {
                /////////////////////////////
                // FX.
                case AudioGroup.Effects:
                    // When the pool is full, the oldest spawned instance is cut off first. Each
                    // effect then despawns itself after its clip length.
                    if(_effectPool.Count >= MaxEffectClips)
                    {
                        _effectPool.Despawn(_effectPool._spawned[0]);
                    }

                    t = _effectPool.Spawn(GetSource(clip.name));
                    _effectPool.Despawn(t, clip.length);
                    break;
                /////////////////////////////

                /////////////////////////////
                // Commentator.
                case AudioGroup.Commentator:
                    // With a cap of one, a new commentator line stops the line still playing.
                    if(_commentatorPool.Count >= MaxCommentatorClips)
                    {
                        _commentatorPool.Despawn(_commentatorPool._spawned[0]);
                    }

                    t = _commentatorPool.Spawn(GetSource(clip.name));
                    _commentatorPool.Despawn(t, clip.length);
                    break;
                /////////////////////////////
	
                /////////////////////////////
                // Ambience.
                case AudioGroup.Ambience:
                    if(_ambiencePool.Count >= MaxAmbienceClips)
                    {
                        // At the cap, the first ambience instance becomes the fade-out source. The
                        // new clip starts at volume 0 and fades up to that source's volume in
                        // Update, so the requested volume is not used in this branch.
                        _fadeClipOld = _ambiencePool._spawned[0].GetComponent<AudioSource>();

                        t = _ambiencePool.Spawn(GetSource(clip.name));
                        _ambiencePool.Despawn(t, clip.length);

                        // A pooled instance may have no AudioSource, so one is added on first use
                        // and stays for later spawns.
                        if (t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
                        else { aSource = t.GetComponent<AudioSource>(); }
		
		                t.position = emitter.position;
		                t.parent = emitter;

		                aSource.clip = clip;
                        aSource.volume = 0f;
                        aSource.pitch = pitch;

                        if (_db != null)
                        {
                            aSource.mute = _db.MuteFx;
                        }

		                aSource.Play();

                        _fadeClipNew = aSource;
                        _previousVolume = _fadeClipOld.volume;

                        DoFade = true;
    		
		                return aSource;
                    }

                    t = _ambiencePool.Spawn(GetSource(clip.name));
                    _ambiencePool.Despawn(t, clip.length);
                    break;
                /////////////////////////////

                /////////////////////////////
                // Music.
                case AudioGroup.Music:
                    // Music has no despawn timer. At the cap the newest instance fades out, and
                    // after Spawn it sits one before the end of the spawned list, hence Count - 2.
                    // With one track playing, Count goes from 1 to 2 and index 0 is queued.
                    if(_musicPool.Count >= MaxMusicClips)
                    {
                        // A cross-fade still running is ended now as Update ends it: the track fading
                        // out is despawned (else it is lost and plays on) and the one fading in is up.
                        if(_queuedMusicDespawn != null)
                        {
                            _musicPool.Despawn(_queuedMusicDespawn);
                            _fadeClipNew.volume = _previousVolume;
                        }

                        _fadeClipOld = _musicPool._spawned[_musicPool.Count-1].GetComponent<AudioSource>();
                        t = _musicPool.Spawn(GetSource(clip.name));
                        _queuedMusicDespawn = _musicPool._spawned[_musicPool.Count - 2];

                        if (t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
                        else { aSource = t.GetComponent<AudioSource>(); }
		
		                t.position = emitter.position;
		                t.parent = emitter;

		                aSource.clip = clip;
                        aSource.volume = 0f;
                        aSource.pitch = pitch;

                        // The new track takes the stored music mute, or copies the old track's
                        // mute when there is no Database.
                        if (_db != null)
                        {
                            aSource.mute = _db.MuteMusic;
                        }
                        else
                        {
                            aSource.mute = _fadeClipOld.mute;
                        }

                        aSource.Play();

                        _fadeClipNew = aSource;
                        _previousVolume = _fadeClipOld.volume;

                        DoFade = true;

                        return aSource;
                    }

                    // Below the cap, the track starts at once at the requested volume with no
                    // fade.
                    t = _musicPool.Spawn(GetSource(clip.name));
                    break;
                /////////////////////////////
	        }
	
	        if(t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
	        else { aSource = t.GetComponent<AudioSource>(); }
		
		    t.position = emitter.position;
		    t.parent = emitter;

		    aSource.clip = clip;
		    aSource.volume = volume;
		    aSource.pitch = pitch;

            // Every group except music follows MuteFx, and music follows MuteMusic. Without a
            // Database, the source keeps the mute state it already had.
            if (audioType != AudioGroup.Music)
            {
                if (_db != null)
                {
                    aSource.mute = _db.MuteFx;
                }
            }
            else
            {
                if (_db != null)
                {
                    aSource.mute = _db.MuteMusic;
                }
            }

		    aSource.Play();
		
		    return aSource;
        }
		
		/// <summary>
		/// Point overloads place the source at a fixed world position instead of following a
		/// transform.
		/// </summary>
		public AudioSource Play(AudioClip clip, Vector3 point, AudioGroup audioType)
        {
            return Play(clip, point, 1f, 1f, audioType);
        }
	
		public AudioSource Play(AudioClip clip, Vector3 point, float volume, AudioGroup audioType)
        {
            return Play(clip, point, volume, 1f, audioType);
        }
		
		/// <summary>
		/// Same flow as the emitter version, but it sets t.position to point and does no parenting.
		/// </summary>
		public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch, AudioGroup audioType)
        {
			if(!CheckForSource(clip.name)) { CreateSource(clip.name, audioType); }

            AudioSource aSource;
            Transform t = null;

            switch(audioType)
            {
                /////////////////////////////
                // FX.
                case AudioGroup.Effects:
                    if(_effectPool.Count >= MaxEffectClips)
                    {
                        _effectPool.Despawn(_effectPool._spawned[0]);
                    }

                    t = _effectPool.Spawn(GetSource(clip.name));
                    _effectPool.Despawn(t, clip.length);
                    break;
                /////////////////////////////

                /////////////////////////////
                // Commentator.
                case AudioGroup.Commentator:
                    if (_commentatorPool.Count >= MaxCommentatorClips)
                    {
                        _commentatorPool.Despawn(_commentatorPool._spawned[0]);
                    }

                    t = _commentatorPool.Spawn(GetSource(clip.name));
                    _commentatorPool.Despawn(t, clip.length);
                    break;
                /////////////////////////////
	
                /////////////////////////////
                // Ambience.
                case AudioGroup.Ambience:
                    if(_ambiencePool.Count >= MaxAmbienceClips)
                    {
                        _fadeClipOld = _ambiencePool._spawned[0].GetComponent<AudioSource>();

                        t = _ambiencePool.Spawn(GetSource(clip.name));
                        _ambiencePool.Despawn(t, clip.length);

                        if (t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
                        else { aSource = t.GetComponent<AudioSource>(); }
		
                        // The fading ambience instance is placed at the point rather than attached
                        // to an emitter.
                        t.position = point;

		                aSource.clip = clip;
                        aSource.volume = 0f;
                        aSource.pitch = pitch;

                        if (_db != null)
                        {
                            aSource.mute = _db.MuteFx;
                        }

		                aSource.Play();

                        _fadeClipNew = aSource;
                        _previousVolume = _fadeClipOld.volume;

                        DoFade = true;
    		
		                return aSource;
                    }

                    t = _ambiencePool.Spawn(GetSource(clip.name));
                    _ambiencePool.Despawn(t, clip.length);
                    break;
                /////////////////////////////

                /////////////////////////////
                // Music.
                case AudioGroup.Music:
                    if(_musicPool.Count >= MaxMusicClips)
                    {
                        // A cross-fade still running is ended now as Update ends it: the track fading
                        // out is despawned (else it is lost and plays on) and the one fading in is up.
                        if(_queuedMusicDespawn != null)
                        {
                            _musicPool.Despawn(_queuedMusicDespawn);
                            _fadeClipNew.volume = _previousVolume;
                        }

                        _fadeClipOld = _musicPool._spawned[_musicPool.Count-1].GetComponent<AudioSource>();
                        t = _musicPool.Spawn(GetSource(clip.name));
                        _queuedMusicDespawn = _musicPool._spawned[_musicPool.Count - 2];

                        if (t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
                        else { aSource = t.GetComponent<AudioSource>(); }

                        t.position = point;

                        aSource.clip = clip;
                        aSource.volume = 0f;
                        aSource.pitch = pitch;

                        if (_db != null)
                        {
                            aSource.mute = _db.MuteMusic;
                        }
                        else
                        {
                            aSource.mute = _fadeClipOld.mute;
                        }

                        aSource.Play();

                        _fadeClipNew = aSource;
                        _previousVolume = _fadeClipOld.volume;

                        DoFade = true;

                        return aSource;
                    }

                    t = _musicPool.Spawn(GetSource(clip.name));
                    break;
                /////////////////////////////
	        }
	
	        if(t.GetComponent<AudioSource>() == null) { aSource = t.gameObject.AddComponent<AudioSource>(); }
	        else { aSource = t.GetComponent<AudioSource>(); }
		
		    t.position = point;

		    aSource.clip = clip;
		    aSource.volume = volume;
		    aSource.pitch = pitch;

            if (audioType != AudioGroup.Music)
            {
                if (_db != null)
                {
                    aSource.mute = _db.MuteFx;
                }
            }
            else
            {
                if (_db != null)
                {
                    aSource.mute = _db.MuteMusic;
                }
            }

            aSource.Play();
		
		    return aSource;
        }
	
        /// <summary>
        /// True when a source object with this name is already registered; null entries are
        /// skipped.
        /// </summary>
        private bool CheckForSource(string AudioName)
        {
            if (_audioEffects != null)
            {
                for (int i = 0; i < _audioEffects.Count; i++)
                {
                    if (_audioEffects[i] != null)
                    {
                        if (_audioEffects[i].name == AudioName)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
	
        /// <summary>
        /// Returns the registered source with this name, or null when none exists.
        /// </summary>
        private Transform GetSource(string AudioName)
        {
            if (_audioEffects != null)
            {
                for(int i = 0;i < _audioEffects.Count; i++)
                {
                    if(_audioEffects[i].name == AudioName) {
                        return _audioEffects[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates an empty object named after the clip under this manager and registers it as a
        /// pool prefab that preloads one instance.
        /// </summary>
        private void CreateSource(string AudioName, AudioGroup audioType)
        {
            GameObject _gameObject = new GameObject(AudioName);
            _gameObject.transform.parent = (transform == null) ? null : transform;

            _audioEffects.Add(_gameObject.transform);

            PrefabPool prefabPool = new PrefabPool(_gameObject.transform);
            prefabPool.preloadAmount = 1;

            // Effects and commentator allow one instance per clip with FIFO, so replaying a clip
            // reuses its instance instead of stacking copies.
            switch (audioType)
            {
                case AudioGroup.Effects:
                    prefabPool.limitInstances = true;
                    prefabPool.limitFIFO = true;
                    prefabPool.limitAmount = 1;

                    _effectPool.CreatePrefabPool(prefabPool);
                    break;

                case AudioGroup.Commentator:
                    prefabPool.limitInstances = true;
                    prefabPool.limitFIFO = true;
                    prefabPool.limitAmount = 1;

                    _commentatorPool.CreatePrefabPool(prefabPool);
                    break;

                // Ambience and music get no PrefabPool settings here.
                case AudioGroup.Ambience:
                    break;

                case AudioGroup.Music:
                    break;
            }
        }
    }
}
