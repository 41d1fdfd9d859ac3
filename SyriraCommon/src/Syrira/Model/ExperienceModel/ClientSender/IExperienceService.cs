namespace Syrira.Model.ExperienceModel.ClientSender
{
    #region

    using System;
    using System.ServiceModel;

    #endregion

    /// <summary>
    /// The experience (usage report) server's contract: it receives a user's zipped JSON list of
    /// Experience_MasterEntry.
    /// </summary>
    [ServiceContract(Namespace = "http://syrira/Experience", ConfigurationName = "ClientSender.IExperienceService")]
    public interface IExperienceService
    {
        [OperationContract]
        void Send(Guid userGuid, byte[] content);
    }
}
