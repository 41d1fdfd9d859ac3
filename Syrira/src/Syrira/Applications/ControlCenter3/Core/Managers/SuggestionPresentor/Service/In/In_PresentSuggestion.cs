/*
 * Carries one suggestion-presentation request as a WCF data contract: the suggestion text and its
 * prediction mode, the surrounding text block with a caret offset and wordgram, an optional caret
 * position override, and the font, zoom, text direction and table context around the caret. Each
 * public property is a plain get/set over a private field and carries DataMember, so
 * DataContractSerializer writes the property names, not the field names, to the wire. No property
 * validates or converts its value. A receiver therefore sees null strings and arrays, zero numbers
 * and false flags for anything the sender left unset. WcfPoint supplies the serializable X/Y pair
 * used for the caret override.
 */
using System.Runtime.Serialization;
using Syrira.Model.TextAnalysis.Token.Analysis;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In
{
    [DataContractAttribute]
    public class In_PresentSuggestion
    {
        /// <summary>
        /// The backing fields are not marked as data members; only the properties below are
        /// serialized, so these field names can change freely, while renaming a property changes
        /// the contract both sides must agree on.
        /// </summary>
        private byte AdapterNameField;
        private long ElapsedTimeField_in_millisecondsField;
        private bool IsSpellingCorrectionField;
        private string SuggestionField;
        private Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef.PredictionMode PredictionModeField;
        private string tokensField;
        private int offsetField;
        private string[] WordsField;
        private WcfPoint CaretPositionField;
        private bool is_StopTypingRequiredField;
        private string FontNameField;
        private float FontSizeField;
        private bool isFontItalicField;
        private int ZoomFactorField;
        private TextDirection textDirection;
        private bool InsideATableField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte AdapterName
        {
            get
            {
                return this.AdapterNameField;
            }
            set
            {
                this.AdapterNameField = value;
            }
        }

        /// <summary>
        /// Backed by ElapsedTimeField_in_millisecondsField; the serialized member name is
        /// DetectionTime_InMilliseconds, taken from the property.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long DetectionTime_InMilliseconds
        {
            get
            {
                return this.ElapsedTimeField_in_millisecondsField;
            }
            set
            {
                this.ElapsedTimeField_in_millisecondsField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSpellingCorrection
        {
            get
            {
                return this.IsSpellingCorrectionField;
            }
            set
            {
                this.IsSpellingCorrectionField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Suggestion
        {
            get
            {
                return this.SuggestionField;
            }
            set
            {
                this.SuggestionField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef.PredictionMode PredictionMode
        {
            get
            {
                return this.PredictionModeField;
            }
            set
            {
                this.PredictionModeField = value;
            }
        }

        /// <summary>
        /// Backed by tokensField; holds the whole text block as one string, which
        /// TextBlock_CaretPositionInBlock indexes into.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TextBlock_FullText
        {
            get
            {
                return this.tokensField;
            }
            set
            {
                this.tokensField = value;
            }
        }

        /// <summary>
        /// Backed by offsetField; a plain int with no check that it lies between zero and the
        /// length of TextBlock_FullText.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TextBlock_CaretPositionInBlock
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        /// <summary>
        /// Arrays are not copied on get or set, so a caller holding the array can change its
        /// elements after assignment; it is null when the sender never sets it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string[] TextBlock_Wordgram
        {
            get
            {
                return this.WordsField;
            }
            set
            {
                this.WordsField = value;
            }
        }

        /// <summary>
        /// Reference-typed, so it stays null unless the sender sets it, and a receiver reading X or
        /// Y has to test for null first.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public WcfPoint Override_CaretPosition
        {
            get
            {
                return this.CaretPositionField;
            }
            set
            {
                this.CaretPositionField = value;
            }
        }

        /// <summary>
        /// Backed by is_StopTypingRequiredField; the wire name is IsBackgroundDetectionRequired.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsBackgroundDetectionRequired
        {
            get
            {
                return this.is_StopTypingRequiredField;
            }
            set
            {
                this.is_StopTypingRequiredField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FontName
        {
            get
            {
                return this.FontNameField;
            }
            set
            {
                this.FontNameField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float FontSize
        {
            get
            {
                return this.FontSizeField;
            }
            set
            {
                this.FontSizeField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool FontIsItalic
        {
            get
            {
                return this.isFontItalicField;
            }
            set
            {
                this.isFontItalicField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ZoomFactor
        {
            get
            {
                return this.ZoomFactorField;
            }
            set
            {
                this.ZoomFactorField = value;
            }
        }

        /// <summary>
        /// The attribute still applies to the property across the blank line, so TextDirection is
        /// serialized like the other members.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]

        public TextDirection TextDirection 
        {
            get
            {
                return this.textDirection;
            }
            set
            {
                this.textDirection = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool InsideATable
        {
            get
            {
                return this.InsideATableField;
            }
            set
            {
                this.InsideATableField = value;
            }
        }
    }

    /// <summary>
    /// Serializable point with int coordinates, used for Override_CaretPosition; both members carry
    /// DataMember, so DataContractSerializer includes them.
    /// </summary>
    [DataContractAttribute]
    public class WcfPoint
    {
        [DataMemberAttribute()]
        public int X { get; set; }
        [DataMemberAttribute()]
        public int Y { get; set; }
    }
}
