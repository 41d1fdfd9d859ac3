using System.ServiceModel;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service
{
    /// <summary>
    /// The contract the adapters call to show, hide and sound a suggestion in the overlay.
    /// </summary>
    [ServiceContract]
    public interface ISuggestionPresentorController
    {
        [OperationContract]
        Out_SuggestionPresentorRequest PresentSuggestion(In_PresentSuggestion suggestion);

        [OperationContract]
        void HideSuggestion();

        [OperationContract]
        void PlaySound();

        [OperationContract]
        bool HasSuggestionOpen();
    }
}
