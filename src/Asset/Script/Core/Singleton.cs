namespace Asset.Script.Core
{
    /// <summary>
    /// Plain C# singleton: Instance is made once, on first use.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
