namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the LicenseGrant.
    /// </summary>
    public class LicenseGrant : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets UserUID.
        /// </summary>
        public int UserUID { get; set; }

        /// <summary>
        /// Gets or sets LicenseTypeUID.
        /// </summary>
        public int LicenseTypeUID { get; set; }

        /// <summary>
        /// Gets or sets LicenseTypeGuid.
        /// </summary>
        public System.Guid LicenseTypeGuid { get; set; }

        /// <summary>
        /// Gets or sets LicenseTypeName.
        /// </summary>
        public string LicenseTypeName { get; set; }

        /// <summary>
        /// Gets or sets OrganizationUID.
        /// </summary>
        public int OrganizationUID { get; set; }

        /// <summary>
        /// Gets or sets OrganizationGuid.
        /// </summary>
        public System.Guid OrganizationGuid { get; set; }

        /// <summary>
        /// Gets or sets OrganizationName.
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// Gets or sets ProductUID.
        /// </summary>
        public int ProductUID { get; set; }

        /// <summary>
        /// Gets or sets ProductName.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets PartnerUID.
        /// </summary>
        public int PartnerUID { get; set; }

        /// <summary>
        /// Gets or sets PartnerGuid.
        /// </summary>
        public System.Guid PartnerGuid { get; set; }

        /// <summary>
        /// Gets or sets PartnerName.
        /// </summary>
        public string PartnerName { get; set; }

        /// <summary>
        /// Gets or sets ExpiresOn.
        /// </summary>
        public DateTime ExpiresOn { get; set; }

        /// <summary>
        /// Gets or sets LicenseUID.
        /// </summary>
        public int LicenseUID { get; set; }

        /// <summary>
        /// Keeps unknown members from newer senders across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
