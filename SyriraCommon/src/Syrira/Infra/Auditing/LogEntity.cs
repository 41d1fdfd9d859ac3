namespace Syrira.Infra.Auditing
{
    /// <summary>
    /// The component a log line comes from.
    /// </summary>
    public enum LogEntity
    {
        LOG_ENTITY_REMOTING_ADAPTER,
        SAMPLER_WORD,
        SamplerGeneric,
        ObjectModelSampler
    }
}
