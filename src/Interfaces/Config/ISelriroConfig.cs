namespace Selriro.Common.Interfaces.Config
{
    /// <summary>
    /// Settings that a configurator takes: IsDataValid throws when they cannot be used.
    /// </summary>
    public interface ISelriroConfigData
    {
        void IsDataValid();
        object GetConfigValue(string field);
    }

    public interface ISelriroConfig
    {
        void Init(ISelriroConfigData DataObjectDefinition);
    }
}
