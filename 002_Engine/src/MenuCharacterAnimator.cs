/*
 * Spawns particle effects on a character's bones while its animator plays certain states on layer
 * 0, and removes them when that state ends. Each frame Update compares the current state with the
 * StateName of every SpecialsAnimationData entry. The first frame a match appears, it calls
 * ApplyEffects, and once the tracked state is left, it calls DespawnEffects. _currentEffectIndex
 * and _effectsApplied carry this between frames, and the Transforms returned by
 * ParticleEntry.Spawn are kept in the matched entry's SpawnedEffects list so they can later be
 * passed to ParticleEntry.DestroyFX. The exit check runs before the match search, so a direct
 * switch from one listed state to another removes the old effects before spawning the new ones in
 * the same frame.
 */
using System.Collections.Generic;
using BallGame.Engine.Database;
using UnityEngine;

public class MenuCharacterAnimator : MonoBehaviour
{
    /// <summary>
    /// Animator whose layer 0 state is read each frame and whose humanoid bones serve as attachment
    /// points; Update and ApplyEffects use it without a null check.
    /// </summary>
    public Animator Anim;
    /// <summary>
    /// Per-state effect setup; each entry is matched by state name and also stores what it spawned,
    /// so this array holds both configuration and runtime state.
    /// </summary>
    public SpecialsAnimationData[] AnimationsWithEffects;

    /// <summary>
    /// Refreshed at the start of every Update and only read within that same frame.
    /// </summary>
    private AnimatorStateInfo _state;

    /// <summary>
    /// True from the frame an entry's effects are spawned until they are despawned; it stops a
    /// state that stays active from spawning its effects again on every frame.
    /// </summary>
    private bool _effectsApplied;

    /// <summary>
    /// One helper instance is used both to spawn and to destroy effects, so spawns and removals go
    /// through the same object.
    /// </summary>
    private ParticleEntry _particleEntry = new ParticleEntry();
    /// <summary>
    /// Prefix joined with StateName to form the full path that IsName compares, e.g. StateName
    /// "Attack" gives "Base Layer.Attack"; a state on a layer with another name never matches.
    /// </summary>
    private string _baseLayer = "Base Layer.";
    /// <summary>
    /// Index into AnimationsWithEffects of the entry whose state was last seen playing, or -1 when
    /// none is tracked.
    /// </summary>
    private int _currentEffectIndex = -1;

    /// <summary>
    /// Runs in two steps each frame: first drop the tracked entry if its state is no longer
    /// current, then search all entries for one matching the current state.
    /// </summary>
    private void Update()
    {
        _state = Anim.GetCurrentAnimatorStateInfo(0);

        // Skipped while nothing is tracked, which also keeps the array access below from using
        // index -1.
        if (_currentEffectIndex >= 0)
        {
            // The animator has moved off the tracked entry's state, so that entry's effects are
            // removed and tracking is cleared.
            if (!_state.IsName(_baseLayer + AnimationsWithEffects[_currentEffectIndex].StateName))
            {
                if (_effectsApplied)
                {
                    if (AnimationsWithEffects[_currentEffectIndex].SpawnedEffects != null)
                    {
                        DespawnEffects(_currentEffectIndex);
                        _effectsApplied = false;
                    }
                }

                // Cleared whether or not anything was despawned, so the search below starts with
                // no tracked entry.
                _currentEffectIndex = -1;
            }
        }

        if (AnimationsWithEffects.Length > 0)
        {
            for (int i = 0; i < AnimationsWithEffects.Length; i++)
            {
                // Every entry is tested, not only the first hit; if two entries share a state
                // name, the index ends on the later one.
                if (_state.IsName(_baseLayer + AnimationsWithEffects[i].StateName))
                {
                    _currentEffectIndex = i;
                    // This spawn happens once per visit to a state. For example, entering "Attack"
                    // on frame 1 sets the index and flag and spawns. Frames 2 onward find the flag
                    // set and only refresh the index. Leaving the state despawns and clears the
                    // flag, so the next entry spawns again.
                    if (!_effectsApplied)
                    {
                        _effectsApplied = true;
                        ApplyEffects(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns every effect listed for the entry at index, passing the chosen bone to
    /// ParticleEntry.Spawn, and appends each returned Transform to that entry's SpawnedEffects so
    /// DespawnEffects can remove it; the list must already exist, since Add is called on it
    /// directly.
    /// </summary>
    void ApplyEffects(int index)
    {
        // Reassigned in every handled case before use, so no bone carries over from one effect to
        // the next.
        Transform inBone = null;
        
        for (int i = 0; i < AnimationsWithEffects[index].Effects.Length; i++)
        {
            // Each case does the same lookup for its own bone; a bone value without a case, such
            // as a finger bone or UpperChest, spawns nothing for that effect.
            switch (AnimationsWithEffects[index].Effects[i].AttatchmentPlace)
            {
                case HumanBodyBones.Chest:
                     inBone = Anim.GetBoneTransform(HumanBodyBones.Chest);

                    // GetBoneTransform returns null when the rig is not humanoid or the bone is
                    // not mapped, so the effect falls back to the animator's own transform instead
                    // of being dropped.
                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    // The returned Transform is recorded on this entry so the effect can be
                    // destroyed when its state ends.
                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                break;

                case HumanBodyBones.Head:
                     inBone = Anim.GetBoneTransform(HumanBodyBones.Head);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                break;

                case HumanBodyBones.Hips:
                     inBone = Anim.GetBoneTransform(HumanBodyBones.Hips);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                break;

                case HumanBodyBones.Jaw:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.Jaw);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LastBone:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LastBone);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftEye:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftEye);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftFoot:
                     inBone = Anim.GetBoneTransform(HumanBodyBones.LeftFoot);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                break;

                case HumanBodyBones.LeftHand:
                     inBone = Anim.GetBoneTransform(HumanBodyBones.LeftHand);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                break;

                case HumanBodyBones.LeftLowerArm:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftLowerArm);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftLowerLeg:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftLowerLeg);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftShoulder:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftShoulder);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftToes:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftToes);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftUpperArm:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftUpperArm);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.LeftUpperLeg:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.LeftUpperLeg);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.Neck:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.Neck);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightEye:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightEye);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightFoot:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightFoot);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightHand:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightHand);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightLowerArm:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightLowerArm);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightLowerLeg:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightLowerLeg);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightShoulder:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightShoulder);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightToes:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightToes);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightUpperArm:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightUpperArm);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.RightUpperLeg:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.RightUpperLeg);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;

                case HumanBodyBones.Spine:
                    inBone = Anim.GetBoneTransform(HumanBodyBones.Spine);

                    if (inBone == null)
                    {
                        inBone = Anim.transform;
                    }

                    AnimationsWithEffects[index].SpawnedEffects.Add(_particleEntry.Spawn(AnimationsWithEffects[index].Effects[i].ParticleFX, inBone));
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys every recorded effect of the entry at index through ParticleEntry.DestroyFX and
    /// leaves the entry with a fresh empty list for the next ApplyEffects; a null or empty list is
    /// left as it is.
    /// </summary>
    void DespawnEffects(int index)
    {
        if (AnimationsWithEffects[index].SpawnedEffects != null)
        {
            if (AnimationsWithEffects[index].SpawnedEffects.Count > 0)
            {
                // Each Transform is passed as its GameObject, since DestroyFX takes the whole
                // object.
                foreach (Transform spawnedEffect in AnimationsWithEffects[index].SpawnedEffects)
                {
                    _particleEntry.DestroyFX(spawnedEffect.gameObject);
                }

                // The list is emptied only after the loop finishes, because changing a List during
                // foreach enumeration throws; the new list keeps later Add calls in ApplyEffects
                // working.
                AnimationsWithEffects[index].SpawnedEffects = null;

                AnimationsWithEffects[index].SpawnedEffects = new List<Transform>();
            }
        }
    }

    /// <summary>
    /// Serializable so entries can be edited in the Inspector as elements of AnimationsWithEffects.
    /// </summary>
    [System.Serializable]
    public class SpecialsAnimationData
    {
        /// <summary>
        /// Compared against the layer 0 state after the "Base Layer." prefix is added, so it holds
        /// the bare state name without a layer path.
        /// </summary>
        public string StateName;
        /// <summary>
        /// Spawned in array order on the first frame the state is seen.
        /// </summary>
        public EffectsData[] Effects;
        /// <summary>
        /// Hidden from the Inspector because it is filled at runtime with spawned effect Transforms
        /// and replaced by DespawnEffects.
        /// </summary>
        [HideInInspector]
        public List<Transform> SpawnedEffects;
    }

    [System.Serializable]
    public class EffectsData
    {
        /// <summary>
        /// Object passed to ParticleEntry.Spawn for this effect.
        /// </summary>
        public GameObject ParticleFX;
        /// <summary>
        /// Selects the bone through the switch in ApplyEffects; values with no case there produce
        /// no effect.
        /// </summary>
        public HumanBodyBones AttatchmentPlace;
    }

}
