using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Data.ConfigurationDB;
using Syrira.Data.UserDB;
using Syrira.Infra.CommonUtilities;
using Syrira.Adapter.CentralWcfConnector.Clients;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Configuration
{    
    /// <summary>
    /// Process-wide holder for the control panel's configuration, user, prediction profile and
    /// version data. Snapshot properties (Master, Anywhere, Invites) change only through Initialize
    /// or their Update methods. Live properties (Interface, User, PredictionProfile, Version) query
    /// the service on every read.
    /// </summary>
    public class ConfigManager
    {
        #region Constructors
        // To express singleton pattern
        // Javadoc: To do this the constructor must be declared as private for thread safe singleton. 
        //          We must declare this private constructor so that a new instance can not created by 
        //          using the default constructor
        volatile public static ConfigManager Instance = new ConfigManager();
        /// <summary>
        /// Private, so Instance is the only object. Its field initializers run once, when the type
        /// is first used.
        /// </summary>
        private ConfigManager() { }
        #endregion Constructors

        #region Helpers
        /// <summary>
        /// Tests if the Adapter is connected and accepting Wcf communications.
        /// </summary>
        /// <returns>True if a proper Wcf connection is established and setup yet.</returns>
        private bool IsAdapterWcfClientActive()
        {
            // Every Update method checks this gate, but the live getters and Initialize call the
            // service without checking it.
            return AdapterPeripheralsWcfClient.Instance.IsInitialized;
        }
        #endregion Helpers

        #region ControlCenter CTOR DateTime

        /// <summary>
        /// Stamped when the singleton is built, which is first use of the type rather than process
        /// start. Initialize stamps it again.
        /// </summary>
        private DateTime controlCenterLoadingTime = System.DateTime.Now;

        /// <summary>
        /// Set when this instance is created and again on Initialize
        /// </summary>
        public DateTime ControlCenterLoadingTime
        {
            get { return controlCenterLoadingTime; }
            set
            {
                controlCenterLoadingTime = value;
            }
        }
        #endregion ControlCenter CTOR DateTime

        #region Localization * BrandedEdition
        private SyriraEditionType edition;
        /// <summary>
        /// Tells us what Edition this instance runs from
        /// Strictly property get from Master copy.
        /// </summary>
        public SyriraEditionType Edition
        {
            get { return edition;  }
            set { edition = value;  }
        }
        private SyriraBrandType brand;
        /// <summary>
        /// Tells us what Brand this instance runs under. Brandless licenses get NONE.
        /// Strictly property get from Master copy.
        /// </summary>
        public SyriraBrandType Brand
        {
            get { return brand; }
            set { brand = value;}
        }

        public string BrandedEditionString()
        {
            // A real brand wins over the edition. Only BRAND_NONE falls back to the edition name,
            // so a branded install never shows its edition here.
            if (Brand != SyriraBrandType.BRAND_NONE)
                return Brand.ToString();
            else
                return Edition.ToString();
        }

        #endregion Localization - Get at any time && BrandedEdition

        #region Master [Action Test]
        /// <summary>
        /// Starts as a no-op delegate, which outside code cannot remove, so the invocation list
        /// never becomes empty. That is why UpdateMaster can invoke masterUpdated without a null
        /// check. The same holds for every other event in this class.
        /// </summary>
        private Action<V2_Configuration_Master> masterUpdated = delegate { };
        public event Action<V2_Configuration_Master> OnConfigUpdate_Master
        {
            // The null branch is only reachable if the field is cleared inside this class. Combine
            // appends, so handlers run in subscription order. Adding the same handler twice makes
            // it run twice.
            add    { masterUpdated = masterUpdated == null ? value : (Action<V2_Configuration_Master>)Delegate.Combine(masterUpdated, value); }
            // Removing a handler that was never added leaves the list unchanged. Of several
            // identical copies, only the last one added is removed.
            remove { masterUpdated = (Action<V2_Configuration_Master>)Delegate.Remove(masterUpdated, value); }
        }

        private V2_Configuration_Master master;
        public V2_Configuration_Master Master
        {
            get
            {
                // Unlike Interface or Version, this never re-reads the service. It returns the
                // copy from Initialize or the last successful UpdateMaster.
                return master;
            }
            private set { master = value; }
        }
        public bool UpdateMaster(V2_Configuration_Master master, bool broadcastChanges = false)
        {
            // When the client is not ready, nothing is cached, sent or broadcast. Callers must
            // check the false result, because the new value is dropped.
            if (!IsAdapterWcfClientActive())
                return false;

            // The cache is written before the service call. If SetMasterConfiguration throws,
            // Master already holds the new value and no listener is told. UpdateInterface,
            // UpdateUser, UpdatePredictionProfile, UpdateAnywhere and UpdateInvites follow the
            // same order.
            Master = master;
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(master);

            if (broadcastChanges)
                masterUpdated(master);
            return true;
        }
        #endregion Master [Action Test]

        #region Interface [Action Test]
        private V2_Configuration_Interface lastInterface;
        /// <summary>
        /// Stores the last read interface config
        /// </summary>
        public V2_Configuration_Interface _LastCachedInterface
        {
            get { return lastInterface; }
            set { lastInterface = value; }
        }

        /// <summary>
        /// Read the current content of the PRIVATE Interface Master COPY
        /// </summary>
        public V2_Configuration_Interface Interface
        {
            get
            {
                // Each read is a service round trip. A null reply returns the last good copy,
                // which is still null if no read or update has ever succeeded.
                V2_Configuration_Interface freshInterface = AdapterPeripheralsWcfClient.Instance.GetInterfaceConfig();
                if (freshInterface != null)
                {
                    _LastCachedInterface = freshInterface;
                    return freshInterface;
                }

                //Prevents overwriting with NULL when the adapter returns nothing
                return _LastCachedInterface;
            }
        }

        private Action<V2_Configuration_Interface> interfaceUpdated = delegate { };
        /// <summary>
        /// Raised by UpdateInterface when broadcastChanges is set.
        /// </summary>
        public event Action<V2_Configuration_Interface> OnConfigUpdate_Interface
        {
            add    { interfaceUpdated = interfaceUpdated == null ? value : Delegate.Combine(interfaceUpdated, value) as Action<V2_Configuration_Interface>; }
            remove { interfaceUpdated = Delegate.Remove(interfaceUpdated, value) as Action<V2_Configuration_Interface>; }
        }
        /// <summary>
        /// Update the adapter's MASTER copy with the intro supplied new ifc class
        /// </summary>
        public bool UpdateInterface(V2_Configuration_Interface ifc, bool broadcastChanges = false)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            // Whatever is passed here, including null, becomes the fallback that Interface returns
            // whenever the service replies with null.
            _LastCachedInterface = ifc;
            AdapterPeripheralsWcfClient.Instance.SetInterfaceConfig(ifc);

            if (broadcastChanges)
                interfaceUpdated(ifc);
            return true;
        }
        #endregion Interface [Action Test]

        #region User_Main [Action Test]
        private User_Main lastUser;
        private User_Main _LastCachedUser
        {
            get { return lastUser; }
            set { lastUser = value; }
        }
        private Action<User_Main> userUpdated = delegate { };
        public event Action<User_Main> OnConfigUpdate_User
        {
            add    { userUpdated = userUpdated == null ? value : (Action<User_Main>)Delegate.Combine(userUpdated, value); }
            remove { userUpdated = (Action<User_Main>)Delegate.Remove(userUpdated, value); }
        }

        public User_Main User
        {
            get
            {
                User_Main userEntry = AdapterPeripheralsWcfClient.Instance.GetUserEntry();
                if (userEntry != null)
                {
                    _LastCachedUser = userEntry;
                    return userEntry;
                }

                //Prevents overwriting with NULL when the adapter returns nothing
                return _LastCachedUser;
            }
        }

        public bool UpdateUser(User_Main user)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            _LastCachedUser = user;
            AdapterPeripheralsWcfClient.Instance.SetUserEntry(user);
            // This is the only update that always notifies listeners. It has no broadcastChanges
            // flag.
            userUpdated(user);
            return true;
        }
        #endregion User_Main [Action Test]

        #region Configuration Prediction Profile [Action Test]
        private V2_Configuration_PredictionProfile lastPredictionProfile;
        private V2_Configuration_PredictionProfile _LastCachedPredictionProfile
        {
            get { return lastPredictionProfile; }
            set { lastPredictionProfile = value; }
        }

        /// <summary>
        /// Read the current content of the PRIVATE Prediction Profile Master COPY
        /// </summary>
        public V2_Configuration_PredictionProfile PredictionProfile
        {
            get
            {
                // Same read-through pattern as Interface: fresh value on success, last cached
                // value on a null reply.
                V2_Configuration_PredictionProfile freshPredictionProfile = AdapterPeripheralsWcfClient.Instance.GetPredictionProfile();
                if (freshPredictionProfile != null)
                {
                    _LastCachedPredictionProfile = freshPredictionProfile;
                    return freshPredictionProfile;
                }

                //Prevents overwriting with NULL when the adapter returns nothing
                return _LastCachedPredictionProfile;
            }
        }

        private Action<V2_Configuration_PredictionProfile> predictionProfileUpdated = delegate { };
        /// <summary>
        /// Raised by UpdatePredictionProfile when broadcastChanges is set.
        /// </summary>
        public event Action<V2_Configuration_PredictionProfile> OnConfigUpdate_PredictionProfile
        {
            add    { predictionProfileUpdated = predictionProfileUpdated == null ? value : Delegate.Combine(predictionProfileUpdated, value) as Action<V2_Configuration_PredictionProfile>; }
            remove { predictionProfileUpdated = Delegate.Remove(predictionProfileUpdated, value) as Action<V2_Configuration_PredictionProfile>; }
        }
        /// <summary>
        /// Update the adapter's MASTER copy with the intro supplied new V2_Configuration_PredictionProfile class
        /// </summary>
        public bool UpdatePredictionProfile(V2_Configuration_PredictionProfile e, bool broadcastChanges = false)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            _LastCachedPredictionProfile = e;
            AdapterPeripheralsWcfClient.Instance.SetPredictionProfile(e);

            if (broadcastChanges)
                predictionProfileUpdated(e);
            return true;
        }

        #endregion Configuration Prediction Profile [Action Test]

        #region Configuration Anywhere Getter Setter [Readonly]

        private V2_Configuration_Anywhere anywhereConfig;
        /// <summary>
        /// Read-only snapshot. Outside code changes it only through UpdateAnywhere, which also
        /// pushes the value to the service.
        /// </summary>
        public V2_Configuration_Anywhere Anywhere { get { return anywhereConfig; } private set { anywhereConfig = value; } }

        private Action<V2_Configuration_Anywhere> anywhereUpdated = delegate { };

        public event Action<V2_Configuration_Anywhere> OnConfigUpdate_Anywhere
        {
            add    { anywhereUpdated = anywhereUpdated == null ? value : (Action<V2_Configuration_Anywhere>)Delegate.Combine(anywhereUpdated, value); }
            remove { anywhereUpdated = (Action<V2_Configuration_Anywhere>)Delegate.Remove(anywhereUpdated, value); }
        }

        public bool UpdateAnywhere(V2_Configuration_Anywhere anywhere, bool broadcastChanges = false)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            Anywhere = anywhere;
            AdapterPeripheralsWcfClient.Instance.SetAnywhereConfiguration(anywhere);

            if (broadcastChanges)
                anywhereUpdated(anywhere);
            return true;
        }
        #endregion Anywhere GetSet

        #region Configuration Invites Getter Setter [Readonly]

        private V2_Configuration_Invites invitesConfig;
        /// <summary>
        /// Same snapshot rule as Anywhere, changed only through Initialize or UpdateInvites.
        /// </summary>
        public V2_Configuration_Invites Invites
        {
            get { return invitesConfig; }
            private set { invitesConfig = value; }
        }

        private Action<V2_Configuration_Invites> invitesUpdated = delegate { };

        public event Action<V2_Configuration_Invites> OnConfigUpdate_Invites
        {
            add    { invitesUpdated = invitesUpdated == null ? value : (Action<V2_Configuration_Invites>)Delegate.Combine(invitesUpdated, value); }
            remove { invitesUpdated = (Action<V2_Configuration_Invites>)Delegate.Remove(invitesUpdated, value); }
        }

        public bool UpdateInvites(V2_Configuration_Invites invites, bool broadcastChanges = false)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            Invites = invites;
            AdapterPeripheralsWcfClient.Instance.SetInvitesConfiguration(invites);

            if (broadcastChanges)
                invitesUpdated(invites);
            return true;
        }
        #endregion Anywhere GetSet

        #region V2_Configuration_Version [Action Test]
        private V2_Configuration_Version lastVersion;
        private V2_Configuration_Version _LastCachedVersion
        {
            get { return lastVersion; }
            set { lastVersion = value; }
        }

        /// <summary>
        /// Read the current content of the PRIVATE Version Master COPY
        /// </summary>
        public V2_Configuration_Version Version
        {
            get
            {
                V2_Configuration_Version freshVersion = AdapterPeripheralsWcfClient.Instance.GetVersionInformation();
                if (freshVersion != null)
                {
                    _LastCachedVersion = freshVersion;
                    return freshVersion;
                }

                //Prevents overwriting with NULL when the adapter returns nothing
                return _LastCachedVersion;
            }
        }

        private Action<V2_Configuration_Version> versionUpdated = delegate { };
        /// <summary>
        /// Raised by UpdateVersion when broadcastChanges is set.
        /// </summary>
        public event Action<V2_Configuration_Version> OnConfigUpdate_Version
        {
            add    { versionUpdated = versionUpdated == null ? value : (Action<V2_Configuration_Version>)Delegate.Combine(versionUpdated, value); }
            remove { versionUpdated = (Action<V2_Configuration_Version>)Delegate.Remove(versionUpdated, value); }
        }
        /// <summary>
        /// Update the adapter's MASTER copy with the intro supplied new V2_Configuration_Version class
        /// </summary>
        public bool UpdateVersion(V2_Configuration_Version e, bool broadcastChanges = false)
        {
            if (!IsAdapterWcfClientActive())
                return false;

            // Here the service is written before the cache. If SetVersionInformation throws, the
            // cache keeps its old value and no listener is told.
            AdapterPeripheralsWcfClient.Instance.SetVersionInformation(e);
            _LastCachedVersion = e;

            if (broadcastChanges)
                versionUpdated(e);
            return true;
        }

        #endregion V2_Configuration_Version [Action Test]

        #region Initialize
        /// <summary>
        /// FYI: We respect the OnConfigUpdate_Tuple pattern/philosophy for the other getter-setter reference pairs of this class. On the contrary,
        /// EditionType and BrandType are copies of the master config -> no need to respect them, because if some other session sets or changes it
        /// then this adapter instance is not yet aware of the new edition. It is effectively fixed on the time of initialisation alone as of this reason.
        /// </summary>
        public void Initialize()
        {
            // The *copy*
            Master = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            // Initialize does not check IsAdapterWcfClientActive, so these reads go to the service
            // even when the Update methods would refuse.
            Anywhere = AdapterPeripheralsWcfClient.Instance.GetAnywhereConfiguration();
            Invites = AdapterPeripheralsWcfClient.Instance.GetInvitesConfiguration();

            // Edition and Brand are taken only here, so later changes to the master made elsewhere
            // do not reach them until Initialize runs again.
            ControlCenterLoadingTime = DateTime.Now;

            // With no master, Edition and Brand keep their previous values, which are the enum
            // defaults on the first run.
            if (Master != null)
            {
                // Take note that Master contains the raw DB Ints and the brand later needs to be resolved to the edition
                Edition = (SyriraEditionType)Master.Meta_SyriraEditionType;
                // Both are casts of raw integers. A number with no matching enum member still
                // converts without error, and its ToString is just the digits.
                Brand = (SyriraBrandType)Master.Meta_SyriraEditionCustomBrandID;
            }
        }

        #endregion Initialize
    }
}
