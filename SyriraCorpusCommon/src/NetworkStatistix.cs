/*
 * Carries network-wide totals of seconds gained and words predicted, an average efficiency gain
 * and a list of ints named as top users. BusinessStatistixOutput stores this object and serializes
 * it.
 */
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    public class NetworkStatistix
    {
private int keyMetricsNetworkSecondsGained;

private int keyMetricsNetworkWordsPredicted;

private double keyMetricsNetworkAverageEfficiencyGain;

/// <summary>
/// This field has no initializer, unlike the others in the V2 data types, so it stays null until
/// assigned. Nothing here limits its length to twenty.
/// </summary>
private List<int> top20TimeSavingUsers;

public int KeyMetrics_NetworkSecondsGained
{
     get
                {
                    return this.keyMetricsNetworkSecondsGained;
                }
     set
                {
                    this.keyMetricsNetworkSecondsGained = value;
                }
}

public int KeyMetrics_NetworkWordsPredicted
{
     get
                {
                    return this.keyMetricsNetworkWordsPredicted;
                }
     set
                {
                    this.keyMetricsNetworkWordsPredicted = value;
                }
}

public double KeyMetrics_NetworkAverageEfficiencyGain
{
     get
                {
                    return this.keyMetricsNetworkAverageEfficiencyGain;
                }
     set
                {
                    this.keyMetricsNetworkAverageEfficiencyGain = value;
                }
}

public List<int> Top20TimeSavingUsers
{
     get
                {
                    return this.top20TimeSavingUsers;
                }
     set
                {
                    this.top20TimeSavingUsers = value;
                }
}
    }
}
