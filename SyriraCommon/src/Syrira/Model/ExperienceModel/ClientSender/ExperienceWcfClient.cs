namespace Syrira.Model.ExperienceModel.ClientSender
{
    #region

    using System;
    using System.Configuration;
    using System.ServiceModel;

    #endregion

    /// <summary>
    /// Client of the experience server (<see cref="IExperienceService"/>, BasicHttpBinding). Its address is the
    /// appSettings value <see cref="ServiceAddressSettingKey"/>, else <see cref="DefaultServiceAddress"/>;
    /// <see cref="ServiceAddress"/> may be set before sending. A failed send throws, as a generated proxy does.
    /// </summary>
    public class ExperienceWcfClient
    {
        #region Constants

        public const string DefaultServiceAddress = "http://experience.example/Syrira/ExperienceService";

        public const string ServiceAddressSettingKey = "ExperienceServiceAddress";

        #endregion

        #region Static Fields

        public static volatile ExperienceWcfClient Instance = new ExperienceWcfClient();

        #endregion

        #region Constructors and Destructors

        private ExperienceWcfClient()
        {
            ServiceAddress = ConfigurationManager.AppSettings[ServiceAddressSettingKey] ?? DefaultServiceAddress;
        }

        #endregion

        #region Public Properties

        public string ServiceAddress { get; set; }

        #endregion

        #region Public Methods and Operators

        public void Send(Guid userGuid, byte[] content)
        {
            var factory = new ChannelFactory<IExperienceService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(ServiceAddress));
            try
            {
                var channel = factory.CreateChannel();
                channel.Send(userGuid, content);
                ((ICommunicationObject)channel).Close();
                factory.Close();
            }
            catch (Exception)
            {
                factory.Abort();
                throw;
            }
        }

        #endregion
    }
}
