/*
 * Holds one user's statistics snapshot (the user feed, network figures, network size, several
 * maxima, a rank and the last sync time) and stores it as JSON through the compression extensions.
 * Save serializes the whole object and passes it with the lowercased guid taken from UserStatistix
 * to the compress-and-save call. Load reads a file back using the guid the caller supplies. Both
 * methods swallow every exception, so a failure shows up only as nothing written or a null result.
 */
using System;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common
{
    public class BusinessStatistixOutput
    {
private DateTime lastSync;

private BusinessStatistixFeed userStatistix;

private NetworkStatistix networkStatistix;

private int networkSize;

private int maxSecondsGained;

private double maxEfficiency;

private int maxPredictedWords;

private int myRank;

public DateTime LastSync
{
     get
                {
                    return this.lastSync;
                }
     set
                {
                    this.lastSync = value;
                }
}

public BusinessStatistixFeed UserStatistix
{
     get
                {
                    return this.userStatistix;
                }
     set
                {
                    this.userStatistix = value;
                }
}

public NetworkStatistix NetworkStatistix
{
     get
                {
                    return this.networkStatistix;
                }
     set
                {
                    this.networkStatistix = value;
                }
}

public int NetworkSize
{
     get
                {
                    return this.networkSize;
                }
     set
                {
                    this.networkSize = value;
                }
}

public int MaxSecondsGained
{
     get
                {
                    return this.maxSecondsGained;
                }
     set
                {
                    this.maxSecondsGained = value;
                }
}

public double MaxEfficiency
{
     get
                {
                    return this.maxEfficiency;
                }
     set
                {
                    this.maxEfficiency = value;
                }
}

public int MaxPredictedWords
{
     get
                {
                    return this.maxPredictedWords;
                }
     set
                {
                    this.maxPredictedWords = value;
                }
}

public int MyRank
{
     get
                {
                    return this.myRank;
                }
     set
                {
                    this.myRank = value;
                }
}

        /// <summary>
        /// Saves the compressed content to file.
        /// </summary>
        /// <param name="path">The file path.</param>
        public void Save(string path)
        {
            try
            {
                string json = this.JsonSerialize();
                // UserStatistix must be set before saving. If it is null, the
                // NullReferenceException is caught below and no file is written. The guid is
                // lowercased here and in Load, so the same string reaches both calls.
                path.SyriraBanksCompressAndSaveToFile(this.UserStatistix.UserGuid.ToString().ToLower(), json);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads business statistix output from archived path.
        /// </summary>
        /// <param name="userGuid">The user guid.</param>
        /// <param name="path">The file path to archived business statistix data.</param>
        /// <returns>The business statistix output.</returns>
        public static BusinessStatistixOutput Load(Guid userGuid, string path)
        {
            try
            {
                // A missing file returns null without attempting decompression.
                if (!path.IsFileExists())
                    return null;
                var json = path.SyriraBanksDecompressAndOpenFile(userGuid.ToString().ToLower());
                // A null or empty decompressed string returns null instead of being deserialized.
                return json.IsNullOrEmpty() ? null : json.JsonDeserialize<BusinessStatistixOutput>();
            }
            catch
            {
            }

            // This line is reached only after an exception is swallowed, so a failure in the file
            // check, decompression or deserialization also gives null.
            return null;
        }
    }
}
