/*
 * Holds platform-wide options as a data contract: mostly SMTP mail settings, plus purge, retention
 * and backup switches. The constructor seeds defaults, but DataContractSerializer does not run
 * constructors when it deserializes. A payload that lacks a member therefore leaves it at the type
 * default (0, false or null), not the value set below.
 */
namespace QUASAREN.Platform
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PlatformSettings : IExtensibleDataObject
    {
        public PlatformSettings()
        {
            // For example, a deserialized object whose payload omits PurgeUnreadMessageThreshold
            // ends up with 0, not 90, and a missing SMTPEnabled falls to false.
            this.PurgeUnreadMessageThreshold = 90;
            this.SMTPUseDefaultCredentials = true;
            this.SMTPEnableSSL = false;
            this.SMTPUsername = "";
            this.SMTPPassword = "";
            this.SMTPEnabled = true;
            this.DisableQUASARENDatabaseBackupManagement = false;
            this.NMCBaseURL = "";
            this.NMCAdminSecuritySetting = false;
            this.DragonProfessionalHostedEnvironment = false;
        }

        [DataMember]
        public int PurgeUnreadMessageThreshold { get; set; }
        [DataMember]
        public string SMTPDefaultFromAccount { get; set; }
        [DataMember]
        public string SMTPHost { get; set; }
        [DataMember]
        public string SMTPPort { get; set; }
        [DataMember]
        public bool SMTPEnableSSL { get; set; }
        [DataMember]
        public bool SMTPUseDefaultCredentials { get; set; }
        [DataMember]
        public string SMTPUsername { get; set; }
        [DataMember]
        public string SMTPPassword { get; set; }
        [DataMember]
        public int SMTPMessageFailureRetry { get; set; }
        [DataMember]
        public int SMTPMessageRetention { get; set; }
        [DataMember]
        public int DisableOrgsOlderThanDays { get; set; }
        [DataMember]
        public bool SMTPEnabled { get; set; }
        [DataMember]
        public bool DisableQUASARENDatabaseBackupManagement { get; set; }
        [DataMember]
        public string NMCBaseURL { get; set; }
        [DataMember]
        public int PurgeConvertedUsageTxThresholdDays { get; set; }
        [DataMember]
        public bool NMCAdminSecuritySetting { get; set; }
        [DataMember]
        public bool DragonProfessionalHostedEnvironment { get; set; }

        /// <summary>
        /// Equality looks only at PurgeUnreadMessageThreshold, so two objects with threshold 90 and
        /// different SMTP hosts compare equal. A null or non-PlatformSettings argument fails the as
        /// cast and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PlatformSettings p = obj as PlatformSettings;
            if (p == null)
                return false;
            else
                return this.PurgeUnreadMessageThreshold == p.PurgeUnreadMessageThreshold;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
