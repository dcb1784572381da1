/*
 * Holds one organization's name, UID, ID text, address parts and contact e-mail as a data
 * contract. It also supplies a comparer that treats two rows as the same organization when their
 * OrganizationUID values match. With that comparer, set operations such as Distinct collapse
 * duplicate rows for one organization, whatever their other fields hold.
 */
namespace QUASAREN.Platform
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Name = "OrganizationAndSiteSearch")]
    public class OrganizationAndSiteSearchInfo : IExtensibleDataObject
    {
        [DataMember]
        public string OrganizationName
        {
            get;
            set;
        }

        [DataMember]
        public int OrganizationUID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets OrganizationID.
        /// </summary>
        [DataMember]
        public string OrganizationID
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationAddress1
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationAddress2
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationCity
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationState
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationZip
        {
            get;
            set;
        }

        [DataMember]
        public string OrganizationContactEmail
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

    }


    public class OrganizationAndSiteSearchInfoComparer : IEqualityComparer<OrganizationAndSiteSearchInfo>
    {
        #region IEqualityComparer<OrganizationAndSiteSearchInfo> Members

        /// <summary>
        /// Only OrganizationUID is compared, so two rows with UID 42 but different cities are
        /// equal, and Distinct keeps the first one it meets. A null argument throws
        /// NullReferenceException on the property read.
        /// </summary>
        public bool Equals(OrganizationAndSiteSearchInfo x, OrganizationAndSiteSearchInfo y)
        {
            if (x.OrganizationUID == y.OrganizationUID)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Hashes the same single field that Equals uses, so equal rows always land in the same
        /// hash bucket.
        /// </summary>
        public int GetHashCode(OrganizationAndSiteSearchInfo obj)
        {
            return obj.OrganizationUID.GetHashCode();
        }

        #endregion
    }
}
