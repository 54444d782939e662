/*
 * Declares class-level attributes that tag types with metadata, such as names, categories, a state
 * type with a height, or an inspector type, so that reflection over those classes can find and
 * label them. Each attribute takes its values at construction and exposes them read-only, except
 * the public Id field. That field can be set with named-argument syntax in the attribute usage or
 * left at its default. None of the attributes is inherited by subclasses, and only
 * CustomStateAttribute may be applied more than once to the same class.
 */
using System;
using Engine.Game.Soccer.Engine.Enum;


namespace Engine.Editor.Project.Core.Attribute
{
    /// <summary>
    /// The name is fixed by the constructor, and the property has no setter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ObjectiveClassAttribute : System.Attribute
    {
        private readonly string _name;

        public ObjectiveClassAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomInspectorAttribute : System.Attribute
    {
        /// <summary>
        /// Stores the Type passed in without checking it for null or for any base type.
        /// </summary>
        private readonly Type _type;

        public CustomInspectorAttribute(Type type)
        {
            _type = type;
        }

        public Type Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    /// AllowMultiple lets one class carry several state declarations; reflection returns each
    /// applied instance separately.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class CustomStateAttribute : System.Attribute
    {
        /// <summary>
        /// Id is not a constructor parameter, so it is assigned as a named argument, for example Id
        /// = "...", in the usage.
        /// </summary>
        public string Id;
        private readonly string _name;
        private readonly StateType _type;
        private readonly int _height;

        /// <summary>
        /// Height defaults to 75 when omitted, so [CustomState("X", t)] yields Height 75.
        /// </summary>
        public CustomStateAttribute(string name, StateType type, int height = 75)
        {
            _name = name;
            _type = type;
            _height = height;
        }

        public string Name
        {
            get { return _name; }
        }

        public int Height
        {
            get { return _height; }
        }

        public StateType Type
        {
            get { return _type; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomFormulaAttribute : System.Attribute
    {
        public string Id;
        private readonly string _name;
        private readonly string _category;
        private readonly int _priority;

        public CustomFormulaAttribute(string name, string category)
        {
            _name = name;
            _category = category;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Category
        {
            get { return _category; }
        }

        public int Priority
        {
            get { return _priority; }
        }
    }

    /// <summary>
    /// This has the same name and category shape as CustomFormulaAttribute, but without a priority.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomActionAttribute : System.Attribute
    {
        public string Id;
        private readonly string _name;
        private readonly string _category;

        public CustomActionAttribute(string name, string category)
        {
            _name = name;
            _category = category;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Category
        {
            get { return _category; }
        }
    }

    /// <summary>
    /// Takes only a name; as with the other attributes, Id is set separately.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CustomAbilityAttribute : System.Attribute
    {
        public string Id;
        private readonly string _name;

        public CustomAbilityAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
