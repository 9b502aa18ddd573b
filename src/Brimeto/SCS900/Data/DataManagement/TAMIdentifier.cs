using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Represents an Identification object, typically it is a serial number for a given piece of hardware.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class TAMIdentifier : VSIdBasedObject
    {
        /// <summary>
        /// Describes the possible statuses of an Identifier.
        /// </summary>
        [JsonConverter(typeof(StatusJsonConverter))]
        public enum Statuses
        {
            /// <summary>
            /// The identifier is not in use and can be assigned.
            /// </summary>
            Available,

            /// <summary>
            /// The identifier is in use.
            /// </summary>
            Assigned,

            /// <summary>
            /// The Not Available status should be reserved for Identifiers corresponding to hardware that is in for repair or has been lost or taken out of service.
            /// </summary>
            NotAvailable
        }

        /// <summary>
        /// The alternate ID.
        /// </summary>
        private string _alternateId;

        /// <summary>
        /// The unique ID like the serial number of this hardware.
        /// </summary>
        private string _uniqueId;

        /// <summary>
        /// The status of this Identifier.
        /// </summary>
        private Statuses _status;

        /// <summary>
        /// The type of this Identifier.
        /// </summary>
        private string _identifierType;

        /// <summary>
        /// Gets or sets the alternate ID. This is not a unique ID, instead it is something advantageous
        /// to the user.
        /// </summary>
        [JsonProperty(PropertyName = "alternateId", NullValueHandling = NullValueHandling.Ignore)]
        public string AlternateId
        {
            get => _alternateId;
            set => _alternateId = value;
        }

        /// <summary>
        /// Gets or sets the unique ID of this hardware. This is the serial number.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueId")]
        public string UniqueId
        {
            get => _uniqueId;
            set => _uniqueId = value;
        }

        /// <summary>
        /// Gets or sets the status of this ID. This is the current assignment status of the associated hardware.
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public Statuses Status
        {
            get => _status;
            set => _status = value;
        }

        /// <summary>
        /// Gets or sets the type of this ID.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string IdentifierType
        {
            get => _identifierType;
            set => _identifierType = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TAMIdentifier" /> class.
        /// </summary>
        public TAMIdentifier()
        {
        }

        /// <summary>
        /// A JSON converter for the Statuses object.
        /// </summary>
        public class StatusJsonConverter : MyJsonEnumConverter<Statuses>
        {
            /// <inheritdoc />
            protected override string EnumToString(Statuses enumeration)
            {
                switch (enumeration)
                {
                    case Statuses.Available:
                        return "Available";

                    case Statuses.Assigned:
                        return "Assigned";

                    case Statuses.NotAvailable:
                        return "NotAvailable";

                    default:
                        return "";
                }
            }

            /// <inheritdoc />
            protected override Statuses StringToEnum(string value)
            {
                switch (value)
                {
                    case "Available":
                        return Statuses.Available;

                    case "Assigned":
                        return Statuses.Assigned;

                    case "NotAvailable":
                        return Statuses.NotAvailable;

                    default:
                        throw new System.ArgumentOutOfRangeException("Request content is missing." + value);
                }
            }
        }
    }
}
