/*
 * Holds one lazily created TObjectType per type argument in static fields, shared by every use of
 * that closed type. ClearSingletonInstance drops the instance and blocks creation. Until
 * AllowInstantiation is called, Instance returns null instead of building a new object.
 */
namespace BallGame.Engine.Util
{
    public class Singleton<TObjectType> where TObjectType : class, new()
    {
        private static bool _blockInstantiation;
        // Holds the unique instance of TObjectType.
        private static TObjectType _instance;

        protected Singleton()
        {
        }

        // Returns the unique instance of TObjectType.
        // Creates it if it does not exist.
        public static TObjectType Instance
        {
            get
            {
                // While blocked, the getter also clears the field, so IsInitialised reports false.
                if (_blockInstantiation)
                {
                    _instance = null;
                    return null;
                }

                // if no instance exists, then allocate one.
                if (_instance == null)
                    _instance = new TObjectType();

                // return the instance
                return _instance;
            }
        }

        protected static void ClearSingletonInstance()
        {
            _instance = null;
            _blockInstantiation = true;
        }

        public static bool IsInitialised()
        {
            return _instance != null;
        }

        public static void AllowInstantiation()
        {
            _blockInstantiation = false;
        }
    }
}
