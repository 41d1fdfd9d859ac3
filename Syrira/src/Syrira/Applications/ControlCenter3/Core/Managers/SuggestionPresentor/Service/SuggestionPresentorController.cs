/*
 * Runs as one shared WCF service instance that shows suggestions in a WPF window and passes show,
 * hide and sound requests on to handlers the host assigns. PresentSuggestion gets its result from
 * the presentation coordinator on the window's thread, marks a suggestion as open, and then queues
 * the show handler asynchronously. HideSuggestion uses that open flag so it queues the hide
 * handler only once per shown suggestion. The constructor subscribes to the sound-assistance
 * signal, so a signal from another app plays a sound through the same handler as PlaySound.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System;
using System.ServiceModel;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class SuggestionPresentorController : ISuggestionPresentorController
	{
		/// <summary>
		/// Created eagerly by the static initializer, so the private constructor, and with it the
		/// signal subscription, runs once per process.
		/// </summary>
		public static volatile SuggestionPresentorController Instance = new SuggestionPresentorController();

		private Window suggestionWindow;

		private bool isSuggestionOpen;

		/// <summary>
		/// Empty delegates let every handler be called without a null check before the host assigns
		/// a real one.
		/// </summary>
		private Action<Out_SuggestionPresentorRequest> showSuggestionHandler = delegate
		{
		};

		private Action hideSuggestionHandler = delegate
		{
		};

		private Action soundPlayerHandler = delegate
		{
		};

		public Action<Out_SuggestionPresentorRequest> ShowSuggestionHandler
		{
			get
			{
				return showSuggestionHandler;
			}
			set
			{
				showSuggestionHandler = value;
			}
		}

		public Action HideSuggestionHandler
		{
			get
			{
				return hideSuggestionHandler;
			}
			set
			{
				hideSuggestionHandler = value;
			}
		}

		public Action SoundPlayerHandler
		{
			get
			{
				return soundPlayerHandler;
			}
			set
			{
				soundPlayerHandler = value;
			}
		}

		public Window SuggestionWindow
		{
			get
			{
				return suggestionWindow;
			}
			set
			{
				suggestionWindow = value;
			}
		}

		private bool IsSuggestionOpen
		{
			get
			{
				return isSuggestionOpen;
			}
			set
			{
				isSuggestionOpen = value;
			}
		}

		private SuggestionPresentorController()
		{
			Initialize();
		}

		private void Initialize()
		{
			SignalsFileSystemWatcher.Instance.RequestedChromeSoundAssistance += delegate
			{
				// The signal is deleted before the sound handler runs, so this request is consumed
				// here.
				CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestChromeSoundAssistance);
				PlaySound();
			};
		}

		public Out_SuggestionPresentorRequest PresentSuggestion(In_PresentSuggestion suggestion)
		{
			DeepLinkManager.Instance.RequestDocumentsLearningInLowProfile();
			Out_SuggestionPresentorRequest result = null;
			((UIElement)SuggestionWindow).CrossThreadExecute(delegate
			{
				// The result is read and returned right after this call, so the code relies on
				// this delegate having finished by then.
				result = SuggestionPresentationCoordinator.Instance.Present(SuggestionWindow, suggestion);
			});
			// The flag is set before the show step is queued, so a HideSuggestion arriving before
			// that step runs queues its hide after it.
			IsSuggestionOpen = true;
			((UIElement)SuggestionWindow).AsyncCrossThreadExecute(delegate
			{
				// Gets the same result object that PresentSuggestion returns, but runs later, once
				// the window's thread reaches it.
				ShowSuggestionHandler(result);
			});
			return result;
		}

		public void PlaySound()
		{
			SoundPlayerHandler();
		}

		public void HideSuggestion()
		{
			// Repeated hides, or a hide with nothing presented, queue nothing; only the first hide
			// after a present reaches the handler.
			if (IsSuggestionOpen)
			{
				IsSuggestionOpen = false;
				((UIElement)SuggestionWindow).AsyncCrossThreadExecute(delegate
				{
					HideSuggestionHandler();
				});
			}
		}

		public bool HasSuggestionOpen()
		{
			return IsSuggestionOpen;
		}
	}
}
