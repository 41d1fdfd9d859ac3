#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

#endregion

namespace Syrira.Applications.ControlCenter3.Core.Managers.FileSystem
{
    /// <summary>
    /// Turns writes to files in the signal directory into events, matched by file name, so
    /// companion programs can signal this instance.
    /// </summary>
    public class SignalsFileSystemWatcher
    {
        /// <summary>
        /// Private so the static Instance is the only watcher.
        /// </summary>
        private SignalsFileSystemWatcher()
        {
        } // end of constructor

        private FileSystemWatcher mSignalsWatcher
        {
            get;
            set;
        }

        /// <summary>
        /// When each signal was last raised, by file name.
        /// </summary>
        private readonly Dictionary<string, DateTime> mLastRaised = new Dictionary<string, DateTime>();

        /// <summary>
        /// Every event starts with an empty delegate, so raising it never needs a null check, even
        /// with no subscribers.
        /// </summary>
        public event Action RequestedProgressBarSessionStart = delegate { };
        public event Action RequestedTheCurrentInstanceOfControlCenterToMaximizeItself = delegate { };
        public event Action RequestedTheCurrentInstanceOfControlCenterToShutdown = delegate { };
        public event Action RequestedOnDemandNotificationsCheck = delegate { };
        public event Action RequestedProfessionalEditionLicenseImport = delegate { };
        public event Action RequestedChromeSoundAssistance = delegate { };
        public event Action RequestedToRunBackupBeforeUninstallation = delegate { };
        public event Action RequestedToRemoveLicenseActivationBeforeUninstallation = delegate { };
        public event Action RequestedOfflineLicenseActivation = delegate { };
        public event Action RequestedUninstallationLogData = delegate { };
        public event Action RequestedPersonalizingExperienceNotification = delegate { };

        // our singleton :
        public static volatile SignalsFileSystemWatcher Instance = new SignalsFileSystemWatcher();

        // public side methods :
        public void Start()
        {
            // Create a new FileSystemWatcher and set its properties.
            mSignalsWatcher = new FileSystemWatcher
                                  {
                                      Path = SyriraPathExtensions.SignalFiles_BaseDirectory().EnsureDirectory(),
                                      NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName,
                                      Filter = "*{0}".SafeFormat(CrossAppSignallingServices.SignalFileExtension)
                                  };

            // Add event handlers.
            mSignalsWatcher.Changed += OnChanged;
            mSignalsWatcher.Created += OnChanged;

            // Begin watching.
            mSignalsWatcher.EnableRaisingEvents = true;
        } // end of method

        /// <summary>
        /// Start must have run first, or mSignalsWatcher is still null and this throws. This only
        /// stops events; Start creates a fresh watcher.
        /// </summary>
        public void Shutdown()
        {
            mSignalsWatcher.EnableRaisingEvents = false;
        } // end of method

        // utils :
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Runs on a FileSystemWatcher thread, not the UI thread. A new file raises Created, and
            // Changed too when it gets content; a write to an existing file raises Changed, at times
            // more than once. So a signal is raised only when its file was written after the signal's
            // last raise (a deleted file counts as not written): once per write. Names are compared
            // exactly and case-sensitively, and every check runs, none returns early.
            lock (mLastRaised)
            {
                DateTime lastRaised;
                if (mLastRaised.TryGetValue(e.Name, out lastRaised) && File.GetLastWriteTimeUtc(e.FullPath) <= lastRaised)
                    return;

                mLastRaised[e.Name] = DateTime.UtcNow;
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestUninstallationLogData)
            {
                RequestedUninstallationLogData();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestProgressBarSessionStart)
            {
                RequestedProgressBarSessionStart();
            } // end of if

            if (e.Name == CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself)
            {
                RequestedTheCurrentInstanceOfControlCenterToMaximizeItself();
            } // end of if

            if (e.Name == CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToShutdown)
            {
                RequestedTheCurrentInstanceOfControlCenterToShutdown();
            }// end of if

            if (e.Name == CrossAppSignallingServices.Signal_RequestOnNotificationCheck)
            {
                RequestedOnDemandNotificationsCheck();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestLicenseImport)
            {
                RequestedProfessionalEditionLicenseImport();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestChromeSoundAssistance)
            {
                RequestedChromeSoundAssistance();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestToRunBackupBeforeUninstallation)
            {
                RequestedToRunBackupBeforeUninstallation();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestToRemoveLicenseActivationBeforeUninstallation)
            {
                RequestedToRemoveLicenseActivationBeforeUninstallation();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestOfflineActivation)
            {
                RequestedOfflineLicenseActivation();
            }

            if (e.Name == CrossAppSignallingServices.Signal_RequestPersonalizingExperienceNotification)
            {
                RequestedPersonalizingExperienceNotification();
            }

        } // end of method
    } // end of class
} // end of namespace
