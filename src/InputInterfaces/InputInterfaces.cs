namespace Selriro.Common.InputInterfaces
{
    public interface IConnectionInfo
    {
    }

    public interface IDataInput
    {
    }

    /// <summary>
    /// A feed record that knows whether it belongs to the real-time and the delayed collections.
    /// </summary>
    public interface IRealTimeDelay
    {
        bool IsInRealTimeCollection();
        bool IsInDelayCollection();
    }
}
