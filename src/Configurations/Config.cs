namespace TVAMS.Configurations
{
    /// <summary>
    /// A group of settings shown in the settings window: Load reads them from the Configuration
    /// table, Save writes them back.
    /// </summary>
    public interface Config
    {
        string Name { get; }
        void Load();
        void Save();
    }
}
