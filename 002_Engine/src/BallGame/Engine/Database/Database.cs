/*
 * Keeps the game's designer-set data as a Unity component and hands it out by id, by index or as
 * name arrays for pickers. Each prefab-backed category has a public list of prefabs and a private
 * cache. Reading the category's property fills that cache once by taking one component from each
 * prefab. Name arrays and index lookups both walk the same cached or plain list in order, so
 * position i in a names array matches the index returned by the category's Get...Index. The class
 * also holds per-session player state: it loads or creates the user record through SerializeUtil,
 * saves it, writes match results, and derives the user's calculated stats from four modifiers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine.Database.Events;
using Engine.Database.Formulas;
using Engine.Database.Items;
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Engine.Database;
using Engine.Util.Serialization;
using GameCenter.Client.Commands;
using UnityEngine;
using Engine.Database;
using AnimationEvent = Engine.Database.Events.AnimationEvent;

namespace BallGame.Engine.Database
{
    /// <summary>
    /// The public fields and lists are the data set in the inspector. The private caches and the
    /// NonSerialized player fields are not stored with the component and are filled by the code
    /// below at run time.
    /// </summary>
    [Serializable]
    public class Database : MonoBehaviour
    {
        //editor specific
        public string PreloaderSceneName;
        public string PreloaderAssetBundle;

        /// <summary>
        /// Each List&lt;GameObject&gt; ...Prefabs field pairs with a private cache of the component
        /// that its property pulls from those prefabs. The cache keeps prefab order, so cache entry
        /// i is the component of prefab i.
        /// </summary>
        public List<GameObject> FormulasPrefabs = new List<GameObject>();
        /// <summary>
        /// Stays null until Formulas is first read, and nothing in this class clears it afterwards.
        /// Prefabs added to FormulasPrefabs after that first read are not seen by any lookup that
        /// goes through Formulas.
        /// </summary>
        private List<Formula> _formulasCache;
        public List<GameObject> ItemsPrefabs = new List<GameObject>();
        private List<ItemCategory> _itemsCache;
        public List<GameObject> AbilitiesPrefabs = new List<GameObject>();
        private List<Ability> _abilititesCache;
        public List<GameObject> AIBehavioursPrefabs = new List<GameObject>();
        private List<AIBehaviour> _aiBehavioursCache;
        public List<AnimationEventGroup> MecanimAnimationEventSets = new List<AnimationEventGroup>();

        public ColorEntry ZoneFieldPreviewColor = new ColorEntry();
        public ColorEntry ZoneAttackFieldPreviewColor = new ColorEntry();
        public ColorEntry ZoneDefenceFieldPreviewColor = new ColorEntry();
        public ColorEntry ZoneKickoffFieldPreviewColor = new ColorEntry();
        public List<ColorEntry> Colours = new List<ColorEntry>();
        public List<SceneEntry> Scenes = new List<SceneEntry>();
        public List<AtlasEntry> AtlasList = new List<AtlasEntry>();
        public List<GameObject> PlayerPrefabs = new List<GameObject>();
        /// <summary>
        /// Unlike the other caches, this one starts as an empty list rather than null, which is why
        /// Players tests Count as well as null.
        /// </summary>
        private List<Unit> _playersCache = new List<Unit>();
        public List<TeamData> Teams = new List<TeamData>();
        public List<ZoneGroup> Zones = new List<ZoneGroup>();

        //stats  list
        public List<GameObject> StatsPrefabs = new List<GameObject>();
        private List<StatCurves> _statsCache;
        public StatLimits StatLimits = new StatLimits();
        public List<GameObject> ModifierPrefabs = new List<GameObject>();
        private List<ModifierEntry> _modifierCache;

        public List<GameObject> AmateurLevelPrefabs = new List<GameObject>();
        private List<Campaign> _amateurLevelCache;
        public List<GameObject> LegendLevelPrefabs = new List<GameObject>();
        private List<Campaign> _legendLevelCache;
        public List<GameObject> ProLevelPrefabs = new List<GameObject>();
        private List<Campaign> _proLevelCache;
        public List<GameObject> SuperstarLevelPrefabs = new List<GameObject>();
        private List<Campaign> _superstarLevelCache;

        public List<GameObject> ObjectivePrefabs = new List<GameObject>();
        private List<SubObjective> _objectivesCache;

        //static strict
        public int TotalGameTime = 120;
        public int NearingEndTime = 100;
        public LevelUps LevelUpsPrefab;
        public StatCurves LevelXP;

        public Database()
        {
        }

        public void Awake()
        {
        }

        #region Formulas

        public List<Formula> Formulas
        {
            get
            {
                // Later calls return the built list as is. The first call walks FormulasPrefabs in
                // order and adds the Formula component of each prefab. Every prefab therefore
                // needs that component, since the lookups below read Id from each entry.
                if (_formulasCache != null) return _formulasCache;
                _formulasCache = new List<Formula>();
                for (int i = 0; i < FormulasPrefabs.Count; i++)
                {
                    _formulasCache.Add(FormulasPrefabs[i].GetComponent<Formula>());
                }
                return _formulasCache;
            }
        }


        /// <summary>
        /// Reads the prefab GameObject names from FormulasPrefabs rather than Formula.Name, without
        /// building the cache. The cache keeps prefab order, so entry i still names the formula at
        /// index i.
        /// </summary>
        public string[] GetFormulaPrefabyNames()
        {
            var names = new string[FormulasPrefabs.Count];
            for (int i = 0; i < FormulasPrefabs.Count; i++)
            {
                names[i] = FormulasPrefabs[i].name;
            }
            return names;
        }

        /// <summary>
        /// The array keeps one slot per formula, even for the excluded one, and leaves that slot
        /// null so positions still match GetFormulaIndex. For example, with ids a, b and c and
        /// excluding b, the result is the Name of a, null, then the Name of c. If several formulas
        /// share the excluded id, each of their slots stays null.
        /// </summary>
        public string[] GetFormulaNames(string excluding)
        {
            var names = new string[Formulas.Count];
            for (int i = 0; i < Formulas.Count; i++)
            {
                if (Formulas[i].Id != excluding)
                    names[i] = Formulas[i].Name;
            }
            return names;
        }

        public string[] GetFormulaNames()
        {
            var names = new string[Formulas.Count];
            for (int i = 0; i < Formulas.Count; i++)
            {
                names[i] = Formulas[i].Name;
            }
            return names;
        }

        /// <summary>
        /// Calls Equals on each entry's Id, so a null id finds nothing and the method returns null.
        /// </summary>
        public Formula GetFormula(string id)
        {
            return Formulas.FirstOrDefault(d => d.Id.Equals(id));
        }

        /// <summary>
        /// Returns the GameObject that the cached Formula component sits on, which is the prefab
        /// from FormulasPrefabs, or null when no Id matches.
        /// </summary>
        public GameObject GetFormulaPrefab(string id)
        {
            for (int i = 0; i < Formulas.Count; i++)
            {
                if (id == Formulas[i].Id)
                    return Formulas[i].gameObject;
            }
            return null;
        }

        /// <summary>
        /// A null or empty id returns -1 before the cache is touched. Otherwise the first matching
        /// position is returned, in the same slot order as GetFormulaNames.
        /// </summary>
        public int GetFormulaIndex(string id)
        {
            if (string.IsNullOrEmpty(id)) return -1;

            for (int i = 0; i < Formulas.Count; i++)
            {
                if (id.Equals(Formulas[i].Id))
                    return i;
            }
            return -1;
        }

        //editor only
        public string GetFormulaID(int index)
        {
            for (int i = 0; i < Formulas.Count; i++)
            {
                if (index == i)
                    return Formulas[i].Id;
            }
            return null;
        }

        #endregion

        #region Items

        public List<ItemCategory> Items
        {
            get
            {
                // Same lazy pattern as Formulas, filled once from ItemsPrefabs with each prefab's
                // ItemCategory component.
                if (_itemsCache != null) return _itemsCache;
                _itemsCache = new List<ItemCategory>();
                for (int i = 0; i < ItemsPrefabs.Count; i++)
                {
                    _itemsCache.Add(ItemsPrefabs[i].GetComponent<ItemCategory>());
                }
                return _itemsCache;
            }
        }

        /// <summary>
        /// Flattens every category's Items in category order and returns the first item whose Id
        /// equals id, or null. When two items share an id, the one in the earlier category wins.
        /// </summary>
        public ItemBase GetItemById(string id)
        {
            return Items.SelectMany(cat => cat.Items).FirstOrDefault(item => item.Id.Equals(id));
        }

        //editor
        public string[] GetItemCategoryNames()
        {
            var names = new string[Items.Count];
            for (int i = 0; i < Items.Count; i++)
            {
                names[i] = Items[i].Name;
            }
            return names;
        }

        /// <summary>
        /// A null id returns -1 without scanning. Otherwise the result is the first category whose
        /// Id is equal.
        /// </summary>
        public int GetItemCategoryIndex(string id)
        {
            if (id == null) return -1;
            for (int i = 0; i < Items.Count; i++)
            {
                if (id == Items[i].Id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Has no null guard, so a null id matches a category whose Id is also null. Returns null
        /// when nothing matches.
        /// </summary>
        public ItemCategory GetItemCategoryById(string id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Id == id) return Items[i];
            }

            return null;
        }

        #endregion

        #region Abilities

        public List<Ability> Abilities
        {
            get
            {
                // Filled once from AbilitiesPrefabs, following the same pattern as the other
                // caches.
                if (_abilititesCache != null) return _abilititesCache;
                _abilititesCache = new List<Ability>();
                for (int i = 0; i < AbilitiesPrefabs.Count; i++)
                {
                    _abilititesCache.Add(AbilitiesPrefabs[i].GetComponent<Ability>());
                }
                return _abilititesCache;
            }
        }

        /// <summary>
        /// As with formulas, these are prefab GameObject names in AbilitiesPrefabs order, not
        /// Ability.Name.
        /// </summary>
        public string[] GetAbilitPrefabyNames()
        {
            var names = new string[AbilitiesPrefabs.Count];
            for (int i = 0; i < AbilitiesPrefabs.Count; i++)
            {
                names[i] = AbilitiesPrefabs[i].name;
            }
            return names;
        }

        public string[] GetAbilityNames()
        {
            var names = new string[Abilities.Count];
            for (int i = 0; i < Abilities.Count; i++)
            {
                names[i] = Abilities[i].Name;
            }
            return names;
        }

        public Ability GetAbility(string id)
        {
            // Uses string ==, so a null id is compared without calling a method on any entry's Id,
            // unlike GetAbilityPrefab.
            return Abilities.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// Returns the prefab GameObject behind the first Ability whose Id equals id, or null when
        /// none does.
        /// </summary>
        public GameObject GetAbilityPrefab(string id)
        {
            for (int i = 0; i < Abilities.Count; i++)
            {
                if (Abilities[i].Id.Equals(id))
                    return Abilities[i].gameObject;
            }
            return null;
        }

        public int GetAbilityIndex(string id)
        {
            if (id == null) return -1;
            for (int i = 0; i < Abilities.Count; i++)
            {
                if (id == Abilities[i].Id)
                    return i;
            }
            return -1;
        }

        //editor only
        public string GetAbilityID(int index)
        {
            // Bounds-checked index lookup: indices outside the list return null.
            for (int i = 0; i < Abilities.Count; i++)
            {
                if (index == i)
                    return Abilities[i].Id;
            }
            return null;
        }

        #endregion

        #region AIBehaviour

        public List<AIBehaviour> AIBehaviours
        {
            get
            {
                // Filled once from AIBehavioursPrefabs, following the same pattern as the other
                // caches.
                if (_aiBehavioursCache != null) return _aiBehavioursCache;
                _aiBehavioursCache = new List<AIBehaviour>();
                for (int i = 0; i < AIBehavioursPrefabs.Count; i++)
                {
                    _aiBehavioursCache.Add(AIBehavioursPrefabs[i].GetComponent<AIBehaviour>());
                }
                return _aiBehavioursCache;
            }
        }

        public string[] GetAIBehaviourNames()
        {
            var names = new string[AIBehaviours.Count];
            for (int i = 0; i < AIBehaviours.Count; i++)
            {
                names[i] = AIBehaviours[i].Name;
            }
            return names;
        }

        /// <summary>
        /// Ids here are GUID values, not strings. This lookup compares with ==, while
        /// GetAIBehaviourGameObject uses Equals, so each depends on how GUID defines that
        /// comparison.
        /// </summary>
        public AIBehaviour GetAIBehaviour(GUID id)
        {
            return AIBehaviours.FirstOrDefault(d => d.Id == id);
        }

        public GameObject GetAIBehaviourGameObject(GUID id)
        {
            // The conditional on the next line returns null instead of reading gameObject when no
            // behaviour matched.
            var behaviour = AIBehaviours.FirstOrDefault(d => d.Id.Equals(id));
            return behaviour != null ? behaviour.gameObject : null;
        }

        public int GetAIBehaviourIndex(GUID id)
        {
            // Returns -1 when id compares equal to null. Otherwise the result is the first
            // position whose Id is == id.
            if (id == null) return -1;
            for (int i = 0; i < AIBehaviours.Count; i++)
            {
                if (id == AIBehaviours[i].Id)
                    return i;
            }
            return -1;
        }

        #endregion

        #region Mecanim Animation Events

        /// <summary>
        /// Searches the list passed in, such as a group's Events, rather than a field of this
        /// class. Returns the first position whose Id equals id, or -1.
        /// </summary>
        public int GetMecanimAnimationDescriptorIndex(List<AnimationEventDescriptor> set, string id)
        {
            for (int i = 0; i < set.Count; i++)
            {
                if (set[i].Id == id)
                    return i;
            }
            return -1;
        }

        public string[] GetMecanimAnimationEventSetNames()
        {
            var names = new string[MecanimAnimationEventSets.Count];
            for (int i = 0; i < MecanimAnimationEventSets.Count; i++)
            {
                names[i] = MecanimAnimationEventSets[i].Name;
            }
            return names;
        }

        public AnimationEventGroup GetMecanimAnimationEventSet(string id)
        {
            // Returns null when no set has a matching Id.
            return MecanimAnimationEventSets.FirstOrDefault(d => d.Id.Equals(id));
        }

        public AnimationEventDescriptor GetMecanimAnimationDescriptor(AnimationEventGroup group, string id)
        {
            for (int i = 0; i < group.Events.Count; i++)
            {
                var descriptor = group.Events[i];
                // The static string.Equals calls no method on either side, so null ids are
                // accepted and a null id matches a descriptor whose Id is null.
                if (string.Equals(descriptor.Id, id))
                {
                    return descriptor;
                }
            }
            return null;
        }

        public AnimationEvent GetMecanimAnimationEvent(AnimationEventDescriptor descriptor, string id)
        {
            // Returns the first event in the descriptor whose Id equals id, or null.
            return descriptor.Events.FirstOrDefault(t => t.Id.Equals(id));
        }

        public int GetMecanimAnimationEventSetIndex(string id)
        {
            // FindIndex starting at index 0 scans the whole list and returns -1 when no set
            // matches. Its positions line up with GetMecanimAnimationEventSetNames.
            return MecanimAnimationEventSets.FindIndex(0, d => d.Id.Equals(id));
        }

        #endregion

        #region Atlases

        /// <summary>
        /// Has no null check, so a null id matches an atlas whose Id is null. Returns -1 when
        /// nothing matches.
        /// </summary>
        public int GetAtlasIndex(string id)
        {
            for (int i = 0; i < AtlasList.Count; i++)
            {
                if (id == AtlasList[i].Id)
                    return i;
            }
            return -1;
        }

        public string[] GetAtlasNames()
        {
            string[] names = new string[AtlasList.Count];
            for (int i = 0; i < AtlasList.Count; i++)
            {
                names[i] = AtlasList[i].Name;
            }
            return names;
        }

        #endregion

        #region SceneColors

        /// <summary>
        /// Name arrays in this region follow list order, so position i pairs with the index from
        /// GetColorIndex or GetSceneIndex.
        /// </summary>
        public string[] GetColorNames()
        {
            string[] names = new string[Colours.Count];
            for (int i = 0; i < Colours.Count; i++)
            {
                names[i] = Colours[i].Name;
            }
            return names;
        }

        public string[] GetSceneNames()
        {
            string[] names = new string[Scenes.Count];
            for (int i = 0; i < Scenes.Count; i++)
            {
                names[i] = Scenes[i].Name;
            }
            return names;
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a different ColorEntry object carrying the
        /// same Id is found. The entry must not be null, since its Id is read.
        /// </summary>
        public int GetColorIndex(ColorEntry entry)
        {
            for (int i = 0; i < Colours.Count; i++)
            {
                if (entry.Id == Colours[i].Id)
                    return i;
            }
            return -1;
        }

        public int GetSceneIndex(string entry)
        {
            for (int i = 0; i < Scenes.Count; i++)
            {
                if (entry == Scenes[i].Id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Looks a scene up by Id but returns its Name, and returns string.Empty rather than null
        /// when no scene matches.
        /// </summary>
        public string GetSceneById(string sceneId)
        {
            foreach (var sceneEntry in Scenes)
            {
                if (sceneEntry.Id == sceneId)
                    return sceneEntry.Name;
            }
            return string.Empty;
        }

        #endregion

        #region PlayerPrefabs

        public List<Unit> Players
        {
            get
            {
                // An empty cache counts as unbuilt, so while PlayerPrefabs is empty the list is
                // rebuilt on every read. Once it holds any entries, it is kept.
                if (_playersCache != null && _playersCache.Count > 0) return _playersCache;
                _playersCache = new List<Unit>();
                for (int i = 0; i < PlayerPrefabs.Count; i++)
                {
                    _playersCache.Add(PlayerPrefabs[i].GetComponent<Unit>());
                }
                return _playersCache;
            }
        }

        public string[] GetPlayerNames()
        {
            string[] names = new string[Players.Count];
            for (int i = 0; i < Players.Count; i++)
            {
                names[i] = Players[i].Name;
            }
            return names;
        }

        /// <summary>
        /// Returns null when no player has that Id.
        /// </summary>
        public Unit GetPlayer(string id)
        {
            return Players.FirstOrDefault(d => d.Id == id);
        }

        #endregion

        #region Team Data

        public string[] GetTeamNames()
        {
            string[] names = new string[Teams.Count];
            for (int i = 0; i < Teams.Count; i++)
            {
                names[i] = Teams[i].Name;
            }
            return names;
        }

        public int GetTeamIndex(string id)
        {
            // A null id returns -1 without scanning.
            if (id == null) return -1;
            for (int i = 0; i < Teams.Count; i++)
            {
                if (id == Teams[i].Id)
                    return i;
            }
            return -1;
        }

        public TeamData GetTeamData(string id)
        {
            // List.Find returns null when no team matches. Equals is called on each team's Id in
            // turn.
            return Teams.Find(t => t.Id.Equals(id));
        }

        #endregion

        public int GetZoneIndex(ZoneGroup zone)
        {
            // Matches on Id, so any ZoneGroup carrying the Id of a listed zone returns that zone's
            // index. A null zone gives -1.
            if (zone == null) return -1;
            for (int i = 0; i < Zones.Count; i++)
            {
                if (zone.Id == Zones[i].Id)
                    return i;
            }
            return -1;
        }

        public string[] GetZoneNames()
        {
            var names = new string[Zones.Count];
            for (int i = 0; i < Zones.Count; i++)
            {
                names[i] = Zones[i].Name;
            }
            return names;
        }

        #region Stats

        public List<StatCurves> Stats
        {
            get
            {
                // Filled once from StatsPrefabs, following the same pattern as the other caches.
                if (_statsCache != null) return _statsCache;
                _statsCache = new List<StatCurves>();
                for (int i = 0; i < StatsPrefabs.Count; i++)
                {
                    _statsCache.Add(StatsPrefabs[i].GetComponent<StatCurves>());
                }
                return _statsCache;
            }
        }

        public string[] GetStatNames()
        {
            var names = new string[Stats.Count];
            for (int i = 0; i < Stats.Count; i++)
            {
                names[i] = Stats[i].Name;
            }
            return names;
        }

        public int GetStatIndex(StatCurves entry)
        {
            // Checks for null, then passes the entry's Id to the string overload, so an entry
            // whose Id is null or empty also gives -1.
            return entry == null ? -1 : GetStatIndex(entry.Id);
        }

        public int GetStatIndex(string id)
        {
            if (string.IsNullOrEmpty(id)) return -1;

            for (int i = 0; i < Stats.Count; i++)
            {
                if (Stats[i].Id == id)
                    return i;
            }
            return -1;
        }

        public StatCurves GetStat(string curveId)
        {
            // Has no empty check, unlike GetStatIndex, so a null curveId matches a stat whose Id
            // is null.
            return Stats.FirstOrDefault(t => t.Id == curveId);
        }

        #endregion

        #region Modifiers

        public List<ModifierEntry> Modifiers
        {
            get
            {
                if (_modifierCache != null) return _modifierCache;
                _modifierCache = new List<ModifierEntry>();
                for (int i = 0; i < ModifierPrefabs.Count; i++)
                {
                    _modifierCache.Add(ModifierPrefabs[i].GetComponent<ModifierEntry>());
                }
                return _modifierCache;
            }
        }

        public int GetModifierIndex(ModifierEntry entry)
        {
            // The entry must not be null, since its Id is read. Matching is by Id, not by
            // reference.
            for (int i = 0; i < Modifiers.Count; i++)
            {
                if (entry.Id == Modifiers[i].Id)
                    return i;
            }
            return -1;
        }

        public int GetModifierIndex(string id)
        {
            // A null or empty id returns -1 before Modifiers is read.
            if (string.IsNullOrEmpty(id)) return -1;
            for (int i = 0; i < Modifiers.Count; i++)
            {
                if (id.Equals(Modifiers[i].Id))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns null when no modifier matches, and both RecalculatePlayerStats overloads read
        /// Value from this result directly.
        /// </summary>
        public ModifierEntry GetModifier(string id)
        {
            for (int i = 0; i < Modifiers.Count; i++)
            {
                var mod = Modifiers[i];
                // The static string.Equals accepts a null id without throwing.
                if (string.Equals(id, mod.Id))
                    return mod;
            }
            return null;
        }

        public string[] GetModifierNames()
        {
            var names = new string[Modifiers.Count];
            for (int i = 0; i < Modifiers.Count; i++)
            {
                names[i] = Modifiers[i].Name;
            }
            return names;
        }

        #endregion


        #region Levels

        public List<Campaign> AmateurLevels
        {
            get
            {
                // Each of the four level properties keeps its own cache, filled once from its
                // matching prefab list with the Campaign component of each prefab in order.
                if (_amateurLevelCache != null) return _amateurLevelCache;
                _amateurLevelCache = new List<Campaign>();
                for (int i = 0; i < AmateurLevelPrefabs.Count; i++)
                {
                    _amateurLevelCache.Add(AmateurLevelPrefabs[i].GetComponent<Campaign>());
                }
                return _amateurLevelCache;
            }
        }

        public List<Campaign> LegendLevels
        {
            get
            {
                if (_legendLevelCache != null) return _legendLevelCache;
                _legendLevelCache = new List<Campaign>();
                for (int i = 0; i < LegendLevelPrefabs.Count; i++)
                {
                    _legendLevelCache.Add(LegendLevelPrefabs[i].GetComponent<Campaign>());
                }
                return _legendLevelCache;
            }
        }

        public List<Campaign> ProLevels
        {
            get
            {
                if (_proLevelCache != null) return _proLevelCache;
                _proLevelCache = new List<Campaign>();
                for (int i = 0; i < ProLevelPrefabs.Count; i++)
                {
                    _proLevelCache.Add(ProLevelPrefabs[i].GetComponent<Campaign>());
                }
                return _proLevelCache;
            }
        }

        public List<Campaign> SuperstarLevels
        {
            get
            {
                if (_superstarLevelCache != null) return _superstarLevelCache;
                _superstarLevelCache = new List<Campaign>();
                for (int i = 0; i < SuperstarLevelPrefabs.Count; i++)
                {
                    _superstarLevelCache.Add(SuperstarLevelPrefabs[i].GetComponent<Campaign>());
                }
                return _superstarLevelCache;
            }
        }

        #endregion

        #region Objectives

        public List<SubObjective> SubObjectives
        {
            get
            {
                if (_objectivesCache != null) return _objectivesCache;
                _objectivesCache = new List<SubObjective>();
                for (int i = 0; i < ObjectivePrefabs.Count; i++)
                {
                    _objectivesCache.Add(ObjectivePrefabs[i].GetComponent<SubObjective>());
                }
                return _objectivesCache;
            }
        }

        public SubObjective GetObjective(string id)
        {
            // A null or empty id returns null before SubObjectives is built. Otherwise the result
            // is the first objective whose Id matches, or null.
            return string.IsNullOrEmpty(id) ? null : SubObjectives.FirstOrDefault(t => t.Id == id);
        }

        public string[] GetObjectiveNames()
        {
            var names = new string[SubObjectives.Count];
            for (int i = 0; i < SubObjectives.Count; i++)
            {
                names[i] = SubObjectives[i].Name;
            }
            return names;
        }

        public int GetObjectiveIndex(string id)
        {
            // A null or empty id returns -1. Otherwise the result is the first matching position,
            // in the same order as GetObjectiveNames.
            if (string.IsNullOrEmpty(id)) return -1;
            for (int i = 0; i < SubObjectives.Count; i++)
            {
                if (SubObjectives[i].Id == id)
                    return i;
            }
            return -1;
        }

        #endregion

        #region Player

        //values seton start
        [NonSerialized] public string PlayerId;
        /// <summary>
        /// LoadOrCreateUser sets this field, and SaveUser and both RecalculatePlayerStats overloads
        /// read it. NonSerialized keeps it out of the component's saved data.
        /// </summary>
        [NonSerialized] public GetUserResponse User;
        /// <summary>
        /// Holds the last result passed to SetNewMatchResult.
        /// </summary>
        [NonSerialized] public GameStatsEntryCommand MatchResult;

        /// <summary>
        /// The storage key is "user_" followed by id, so id "42" reads or writes "user_42". An
        /// existing record is deserialized. Otherwise a new response holding only UserId is created
        /// and written at once, so the next call for that id loads it. Either way the result
        /// replaces whatever User held before.
        /// </summary>
        public GetUserResponse LoadOrCreateUser(string id)
        {
            if (SerializeUtil.FileExists("user_" + id))
            {
                User = SerializeUtil.DeserializeFile<GetUserResponse>("user_" + id);
            }
            else
            {
                User = new GetUserResponse() { UserId = id };
                SerializeUtil.SerializeToFile<GetUserResponse>(User, "user_" + id);
            }
            return User;
        }

        public bool UserInfoExists(string id)
        {
            // Checks the same "user_"-prefixed key that LoadOrCreateUser uses, without loading or
            // creating anything.
            return SerializeUtil.FileExists("user_" + id);
        }

        public void SaveUser(string id)
        {
            // Does nothing while User is null. Otherwise User is written under the key built from
            // the id passed in, and that id is not compared with User.UserId, so the caller passes
            // the id the user was loaded with.
            if (User != null)
            {
                SerializeUtil.SerializeToFile<GetUserResponse>(User, "user_" + id);
            }
        }

        public void SetNewMatchResult(GameStatsEntryCommand matchResult)
        {
            MatchResult = matchResult;
            // The stats folder under Application.persistentDataPath is created first if it is
            // missing, before a key starting with "stats/" is written.
            string statsDirName = Application.persistentDataPath + "/stats";
            if (!Directory.Exists(statsDirName))
            {
                Directory.CreateDirectory(statsDirName);
            }
            // ToShortDateString follows the current culture and may contain slashes or
            // backslashes. Replacing them with dashes keeps the date from splitting the key into
            // folders. The key joins UserId, CampaignId and that date with underscores, so two
            // results for the same user, campaign and day use the same key.
            string date = DateTime.Now.ToShortDateString().Replace(@"\", "-").Replace(@"/", "-");
            SerializeUtil.SerializeToFile<GameStatsEntryCommand>(matchResult,
                "stats/" + matchResult.UserId + "_" + matchResult.CampaignId + "_" + date);
        }

        //use when equipment has been swapped
        // equipment would be modified from calling class
        public void RecalculatePlayerStats(float movementEquip, float defenceEquip,
            float passingEquip, float attackEquip)
        {
            // Does nothing without a loaded User. An unknown id makes GetModifier return null, and
            // Value is read from it straight away, so all four modifier ids must be present in
            // Modifiers.
            if (User != null)
            {
                float mattack = GetModifier("350c9671-b523-4d85-bf94-9d5af65b5da4").Value;
                float mdefence = GetModifier("ec60164b-2c45-42cc-8d8e-8e9b9a6dc5f3").Value;
                float mpassing = GetModifier("1aeeb8a2-29e6-443e-a6b4-6b436b1ebfa1").Value;
                float mmovement = GetModifier("5bebcb15-aea6-474e-8fbe-ff42eb2b35e1").Value;
                var stat = User.UserStatsProto;
                // MovementCalculated must be set first, because the other three calculated stats
                // each add half of it. Example: Movement 10, movementEquip 2 and mmovement 1.5
                // give (10 + 2) × 1.5 = 18. Then Attack 20, attackEquip 4 and mattack 1 give (20 +
                // 4 + 9) × 1 = 33, and SubStatMoveSpeed is 18 × 2 / 20 = 1.8.
                stat.MovementCalculated = (stat.Movement + movementEquip) * mmovement;
                stat.AttackCalculated = (stat.Attack + attackEquip + stat.MovementCalculated * 0.5f) * mattack;
                stat.PassingCalculated = (stat.Passing + passingEquip + stat.MovementCalculated * 0.5f) * mpassing;
                stat.DefenceCalculated = (stat.Defence + defenceEquip + stat.MovementCalculated * 0.5f) * mdefence;
                stat.SubStatMoveSpeed = stat.MovementCalculated * 2f / 20f;
            }
        }

        //use only when equipment has not been changed
        public void RecalculatePlayerStats()
        {
            // Same modifier lookups and User guard as the overload above, but with no equipment
            // terms, so any equipment share from an earlier call is left out of the new calculated
            // values.
            if (User != null)
            {
                float mattack = GetModifier("350c9671-b523-4d85-bf94-9d5af65b5da4").Value;
                float mdefence = GetModifier("ec60164b-2c45-42cc-8d8e-8e9b9a6dc5f3").Value;
                float mpassing = GetModifier("1aeeb8a2-29e6-443e-a6b4-6b436b1ebfa1").Value;
                float mmovement = GetModifier("5bebcb15-aea6-474e-8fbe-ff42eb2b35e1").Value;
                var stat = User.UserStatsProto;
                // Example: Movement 10 with mmovement 1.5 gives 15. Attack 20 with mattack 1 then
                // gives (20 + 7.5) × 1 = 27.5, and SubStatMoveSpeed is 15 × 2 / 20 = 1.5.
                stat.MovementCalculated = stat.Movement * mmovement;
                stat.AttackCalculated = (stat.Attack + stat.MovementCalculated * 0.5f) * mattack;
                stat.PassingCalculated = (stat.Passing + stat.MovementCalculated * 0.5f) * mpassing;
                stat.DefenceCalculated = (stat.Defence + stat.MovementCalculated * 0.5f) * mdefence;
                stat.SubStatMoveSpeed = stat.MovementCalculated * 2f / 20f;
            }
        }


        //true state
        public bool uiQuickMatch;
        /// <summary>
        /// SetUpNextGame sets this. These public fields have no NonSerialized attribute, unlike the
        /// player fields above.
        /// </summary>
        public Campaign SelectedCampaign;
        public bool ActivePopup;
        public bool MuteFx;
        public bool MuteMusic;
        public bool DidPlayLevel;

        /// <summary>
        /// Replaces TotalGameTime, and with it the inspector default, for every later read.
        /// NearingEndTime is left unchanged.
        /// </summary>
        public void SetUpNextGame(Campaign campaign, int gameTime)
        {
            SelectedCampaign = campaign;
            TotalGameTime = gameTime;
        }

        /// <summary>
        /// These slots are auto-properties, which Unity does not serialize, so they hold items only
        /// for the running session.
        /// </summary>
        public ItemBase BoosterA { get; set; }
        public ItemBase BoosterB { get; set; }
        public ItemBase SpecialA { get; set; }
        public ItemBase SpecialB { get; set; }
        public ItemBase SpecialC { get; set; }
        public ItemBase SpecialD { get; set; }

        #endregion
    }
}
