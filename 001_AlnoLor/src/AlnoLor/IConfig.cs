namespace AlnoLor
{
    /// <summary>
    /// A config table that ConfigManager loads from GetLoadPath and stores under GetKeyName.
    /// </summary>
    public interface IConfig
    {
        /// <summary>
        /// Called after the data is read, to build the lookups.
        /// </summary>
        void Init();
        string GetKeyName();
        string GetLoadPath();
    }
}
